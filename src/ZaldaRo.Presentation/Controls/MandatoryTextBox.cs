using System.Drawing;
using System.Windows.Forms;

namespace ZaldaRo.Presentation.Controls
{
    /// <summary>
    /// Text box that shows with the info background colour when it must be filled in.
    /// </summary>
    public class MandatoryTextBox : TextBox
    {
        private bool _mandatory = false;

        public bool Mandatory
        {
            get
            {
                return _mandatory;
            }
            set
            {
                _mandatory = value;
                BackColor = _mandatory ? SystemColors.Info : SystemColors.Window;
            }
        }
    }
}
