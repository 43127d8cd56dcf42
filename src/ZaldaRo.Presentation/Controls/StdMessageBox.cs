/*
 * Wraps MessageBox.Show so every box is captioned with Application.ProductName and has a fixed
 * button set and icon for each kind of message. Only the question returns the user's choice.
 */
using System.Windows.Forms;

namespace ZaldaRo.Presentation.Controls
{
    /// <summary>
    /// Standard message boxes captioned with the application's product name.
    /// </summary>
    public static class StdMessageBox
    {
        public static void ShowError(string message)
        {
            MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowWarning(string message)
        {
            MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void ShowInformation(string message)
        {
            MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Offers only Yes and No buttons, so callers compare the result with DialogResult.Yes.
        /// </summary>
        public static DialogResult ShowQuestion(string message)
        {
            return MessageBox.Show(message, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
    }
}
