namespace ZaldaRo.Presentation.Controls
{
    /// <summary>
    /// A combo box entry with a display name and a value, for DisplayMember "Name" and
    /// ValueMember "Value".
    /// </summary>
    public class ComboBoxItem
    {
        private string _name;
        private object _value;

        public ComboBoxItem(string name, object value)
        {
            _name = name;
            _value = value;
        }

        public string Name
        {
            get { return _name; }
        }

        public object Value
        {
            get { return _value; }
        }
    }
}
