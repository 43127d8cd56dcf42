/*
 * Builds a resizable window in code that shows an exception's full ToString text, with a single
 * Close button. The text box stretches with the window, while the button stays at the bottom
 * right.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZaldaRo.Presentation.Forms
{
    /// <summary>
    /// Shows the full details of an exception in a read-only text box.
    /// </summary>
    public class FrmDebugException : Form
    {
        private TextBox txtException;
        private Button btnClose;

        public FrmDebugException(Exception ex)
        {
            txtException = new TextBox();
            btnClose = new Button();
            SuspendLayout();

            txtException.Multiline = true;
            txtException.ReadOnly = true;
            txtException.ScrollBars = ScrollBars.Both;
            // With wrapping off and both scroll bars on, each stack trace line stays on one row.
            txtException.WordWrap = false;
            txtException.Location = new Point(12, 12);
            txtException.Size = new Size(560, 300);
            txtException.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtException.Text = ex.ToString();

            btnClose.Text = "Close";
            btnClose.Size = new Size(75, 23);
            // Leaves a 12-pixel margin in the 584 by 357 client area: 497 + 75 = 572 and 322 + 23
            // = 345.
            btnClose.Location = new Point(497, 322);
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnClose.Click += new EventHandler(btnClose_Click);

            ClientSize = new Size(584, 357);
            Controls.Add(txtException);
            Controls.Add(btnClose);
            // Enter and Escape both close the window.
            AcceptButton = btnClose;
            CancelButton = btnClose;
            // The caption is the exception's short type name, for example
            // InvalidOperationException.
            Text = ex.GetType().Name;
            ResumeLayout(false);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
