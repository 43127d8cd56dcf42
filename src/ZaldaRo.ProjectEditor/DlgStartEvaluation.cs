using System.Drawing;
using System.Windows.Forms;

namespace ZaldaRo.ProjectEditor
{
    /// <summary>
    /// Shown when an evaluation starts; asks whether the user may be contacted about it.
    /// </summary>
    public class DlgStartEvaluation : Form
    {
        /// <summary>
        /// AllowContact reads the box directly, so it gives the state the box had when the dialog
        /// closed, however it was closed.
        /// </summary>
        private readonly CheckBox _allowContact;

        public DlgStartEvaluation()
        {
            Text = "ZaldaRo Evaluation";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(420, 130);

            var label = new Label { Text = "Your evaluation of ZaldaRo has started.", Location = new Point(12, 12), Size = new Size(396, 40) };
            _allowContact = new CheckBox { Text = "Contoso Labs may contact me about my evaluation", Location = new Point(12, 56), Size = new Size(396, 24) };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(333, 94), Size = new Size(75, 26) };
            Controls.AddRange(new Control[] { label, _allowContact, ok });
            // No CancelButton is set, so Esc does not close this dialog. Enter confirms.
            AcceptButton = ok;
        }

        public bool AllowContact => _allowContact.Checked;
    }
}
