using System;
using System.Drawing;
using System.Windows.Forms;
using ZaldaRo.Core;
using ZaldaRo.Presentation.Controls;

namespace ZaldaRo.Presentation
{
    /// <summary>
    /// Edits a WildCardVersion as four number boxes. Only the revision box may take the "*"
    /// wildcard, and only when AllowRevisionWildChars is set.
    /// </summary>
    public class VersionEditor : UserControl
    {
        private VersionNoTextBox txtMajor;
        private VersionNoTextBox txtMinor;
        private VersionNoTextBox txtBuild;
        private VersionNoTextBox txtRevision;

        /// <summary>
        /// Fires when the text of any of the four boxes changes.
        /// </summary>
        public event EventHandler VersionChanged;

        public VersionEditor()
        {
            txtMajor = new VersionNoTextBox();
            txtMinor = new VersionNoTextBox();
            txtBuild = new VersionNoTextBox();
            txtRevision = new VersionNoTextBox();

            // Layout is suspended while the seven controls are added, and ResumeLayout(false)
            // skips an immediate layout pass.
            SuspendLayout();
            int left = 0;
            foreach (VersionNoTextBox box in new VersionNoTextBox[] { txtMajor, txtMinor, txtBuild, txtRevision })
            {
                // A dot goes before every box but the first, so three dots sit between four boxes.
                if (left > 0)
                {
                    Label dot = new Label();
                    dot.Text = ".";
                    dot.AutoSize = true;
                    dot.Location = new Point(left, 3);
                    Controls.Add(dot);
                    left += 10;
                }
                box.Location = new Point(left, 0);
                box.Size = new Size(45, 20);
                box.TextAlign = HorizontalAlignment.Right;
                box.TextChanged += new EventHandler(box_TextChanged);
                Controls.Add(box);
                // Each box is 45 wide plus a 3 gap, and each dot takes 10. Boxes start at 0, 58,
                // 116 and 174, so the last one ends at 219, the control width.
                left += 48;
            }
            Size = new Size(219, 20);
            ResumeLayout(false);
        }

        /// <summary>
        /// Setting Version writes four boxes and can raise this up to four times, once for each box
        /// whose text changes.
        /// </summary>
        void box_TextChanged(object sender, EventArgs e)
        {
            if (VersionChanged != null) VersionChanged(this, new EventArgs());
        }

        public bool AllowRevisionWildChars
        {
            get { return txtRevision.AllowWildChars; }
            set { txtRevision.AllowWildChars = value; }
        }

        public bool RevisionEnabled
        {
            get { return txtRevision.Enabled; }
            set { txtRevision.Enabled = value; }
        }

        /// <summary>
        /// Gets a new WildCardVersion from the boxes, or shows the given version in them.
        /// </summary>
        public WildCardVersion Version
        {
            get
            {
                // A fresh object is built on each read, so editing the returned version does not
                // change the boxes.
                WildCardVersion version = new WildCardVersion();
                version.MajorVersionString = txtMajor.Text;
                version.MinorVersionString = txtMinor.Text;
                version.BuildNoString = txtBuild.Text;
                version.RevisionString = txtRevision.Text;
                return version;
            }
            set
            {
                // A null value throws here before any box is changed.
                txtMajor.Text = value.MajorVersionString;
                txtMinor.Text = value.MinorVersionString;
                txtBuild.Text = value.BuildNoString;
                txtRevision.Text = value.RevisionString;
            }
        }
    }
}
