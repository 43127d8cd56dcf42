using System;
using System.Drawing;
using System.Windows.Forms;
using ZaldaRo.Presentation.Controls;

namespace ZaldaRo.Presentation.Forms
{
    /// <summary>
    /// Dialog that hosts a UiMapperControl with OK and Cancel buttons. OK validates the loaded
    /// object, saves it and closes with DialogResult.OK; when validation fails the dialog stays
    /// open. Cancel closes without saving.
    /// </summary>
    public class UiMapperForm : Form
    {
        private UiMapperControl _editor;
        private Button btnOK;
        private Button btnCancel;
        private bool _objectEdited = false;

        public UiMapperForm(UiMapperControl editor, string title)
        {
            _editor = editor;

            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();

            // The editor keeps its own size; the buttons sit in a strip below it.
            _editor.Location = new Point(0, 0);
            _editor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            btnOK.Text = "OK";
            btnOK.Size = new Size(75, 23);
            btnOK.Location = new Point(_editor.Width - 162, _editor.Height + 8);
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.Click += new EventHandler(btnOK_Click);

            btnCancel.Text = "Cancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.Location = new Point(_editor.Width - 81, _editor.Height + 8);
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;

            ClientSize = new Size(_editor.Width, _editor.Height + 39);
            Controls.Add(_editor);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = title;
            ResumeLayout(false);
        }

        /// <summary>
        /// Gets a value indicating whether OK saved edits to the object.
        /// </summary>
        public bool ObjectEdited
        {
            get { return _objectEdited; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (_editor.ValidateObject())
            {
                _objectEdited = _editor.IsObjectDirty;
                _editor.SaveObject();
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
