using System.ComponentModel;
using System.Windows.Forms;

namespace ZaldaRo.Presentation
{
    /// <summary>
    /// A UI control that is designed to be used as a header for a group of controls.
    /// </summary>
    public partial class GroupHeader : UserControl
    {
        public GroupHeader()
        {
            InitializeComponent();

            //This control should *not* receive focus
            TabStop = false;
        }

        /// <summary>
        /// UserControl hides Text from the designer; these attributes re-expose it so a title set
        /// in the designer is saved. The value lives only on the inner label.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get
            {
                return _headerText.Text;
            }
            set
            {
                _headerText.Text = value;
            }
        }
    }
}
