using System;
using System.Windows.Forms;

namespace ZaldaRo.Presentation.Forms
{
    /// <summary>
    /// Maps a ComboBox to a property. A bound combo with a ValueMember maps its SelectedValue, a
    /// drop-down list maps its SelectedItem, and an editable combo maps its text.
    /// </summary>
    public class ObjectUiComboBoxMap : ObjectUiMap
    {
        /// <summary>
        /// Gets the control as a ComboBox type
        /// </summary>
        private ComboBox Control
        {
            get
            {
                return (ComboBox)control;
            }
        }

        public ObjectUiComboBoxMap(string propName, ComboBox control)
            : base(propName, control)
        {
            control.SelectedIndexChanged += new EventHandler(control_Changed);
            control.TextChanged += new EventHandler(control_Changed);
        }

        void control_Changed(object sender, EventArgs e)
        {
            this.FireObjectChanged();
        }

        public override object CurrentValue
        {
            get
            {
                if (Control.ValueMember != "")
                    return Control.SelectedValue;
                if (Control.DropDownStyle == ComboBoxStyle.DropDownList)
                    return Control.SelectedItem;
                return Control.Text;
            }
        }

        public override void Load(object source)
        {
            object value = GetData(source);

            if (Control.ValueMember != "")
                Control.SelectedValue = value;
            else if (Control.DropDownStyle == ComboBoxStyle.DropDownList)
                Control.SelectedItem = value;
            else
                Control.Text = Convert.ToString(value);
        }
    }
}
