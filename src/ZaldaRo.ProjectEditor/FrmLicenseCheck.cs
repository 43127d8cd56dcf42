using System.Drawing;
using System.Windows.Forms;

namespace ZaldaRo.ProjectEditor
{
    /// <summary>
    /// Tells the user the state of the licence and asks what to do next. The licence itself is
    /// checked by Quamevan, never here.
    /// </summary>
    public class FrmLicenseCheck : Form
    {
        private FrmLicenseCheck(string message, string okText, string cancelText)
        {
            Text = "ZaldaRo Licence";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(420, 150);

            var label = new Label { Text = message, Location = new Point(12, 12), Size = new Size(396, 90) };
            var ok = new Button { Text = okText, DialogResult = DialogResult.OK, Location = new Point(168, 112), Size = new Size(120, 26) };
            var cancel = new Button { Text = cancelText, DialogResult = DialogResult.Cancel, Location = new Point(294, 112), Size = new Size(114, 26) };
            Controls.AddRange(new Control[] { label, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Shown on first use, before any code is stored. True goes on to activation or evaluation;
        /// false closes the program.
        /// </summary>
        public static bool ActivateApp()
        {
            using (var form = new FrmLicenseCheck(
                "ZaldaRo has not been activated on this computer. Continue to activate it with your " +
                "activation code, or to start an evaluation.", "Continue", "Exit"))
            {
                return form.ShowDialog() == DialogResult.OK;
            }
        }

        /// <summary>
        /// Lists the restrictions of evaluation mode and offers activation. True only when the
        /// activation succeeded and evaluation mode ended.
        /// </summary>
        public static bool ShowRestrictions()
        {
            using (var form = new FrmLicenseCheck(
                "ZaldaRo is running in evaluation mode, and some features are restricted until it " +
                "is activated.", "Activate Now", "Continue Evaluation"))
            {
                if (form.ShowDialog() != DialogResult.OK)
                    return false;
            }
            bool evaluationMode = true;
            return Quamevan.ActivateNow(ref evaluationMode, true) && !evaluationMode;
        }
    }
}
