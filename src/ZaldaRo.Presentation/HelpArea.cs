/*
 * Shows help for the active IHelpAreaControl as a bold title label followed by one regular label
 * per summary line, stacked top-down in a scrolling panel. With no active control, it shows fixed
 * no-help text instead. The hide link raises HideClicked for the host to handle. The online-help
 * link passes the active control's Context to HelpManager.RequestHelp, and does nothing when no
 * control is active.
 */
using System;
using System.Windows.Forms;

namespace ZaldaRo.Presentation
{
    public partial class HelpArea : UserControl
    {
        private IHelpAreaControl _activeHelpControl;

        public event EventHandler HideClicked;

        public HelpArea()
        {
            this.InitializeComponent();
            this._helpTextFlowPanel.Padding = new Padding(0);
        }

        public IHelpAreaControl ActiveHelpControl
        {
            get { return _activeHelpControl; }
            set 
            {
                // Defaults used when the new value is null; they are replaced below otherwise.
                string title = Constants.HelpStrings.NO_HELP_AVAILABLE;
                string[] lines = new string[] {  Constants.HelpStrings.NO_HELP_AVAILABLE_LONG };

                _activeHelpControl = value;
                if (_activeHelpControl != null)
                {
                    title = _activeHelpControl.Title;
                    lines = GetLines(_activeHelpControl.Summary);
                }

                // Iterates a copy because disposing a control removes it from its parent's
                // collection. Each label's font was created for that label alone by GetLabel, so
                // it is disposed along with it.
                foreach (Control label in new System.Collections.ArrayList(_helpTextFlowPanel.Controls))
                {
                    label.Dispose();
                    label.Font.Dispose();
                }
                _helpTextFlowPanel.Controls.Clear();
                // The title always comes first, so the panel holds one more label than there are
                // lines.
                _helpTextFlowPanel.Controls.Add(GetLabel(title, true));
                foreach (string line in lines)
                {
                    _helpTextFlowPanel.Controls.Add(GetLabel(line, false));
                }
            }
        }

        /// <summary>
        /// Splits only on '\n', so "a\nb" gives two lines, and a trailing newline yields an empty
        /// final line that still gets a label.
        /// </summary>
        private string[] GetLines(string text)
        {
            return text.Split(new char[] { '\n' },  StringSplitOptions.None);
        }

        /// <summary>
        /// Builds a new font for every label, which the property setter disposes on replacement; 3
        /// px top and bottom padding with zero margin spaces the lines.
        /// </summary>
        private Label GetLabel(string text, bool title)
        {
            Label label = new Label();
            if (title)
                label.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            else
                label.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));

            label.AutoSize = true;
            label.Text = text;
            label.Padding = new Padding(0, 3, 0, 3);
            label.Margin = new Padding(0);
            label.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            return label;
        }

        private void CloseHelpLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Nothing happens when no handler is attached.
            if(HideClicked != null)
                HideClicked(this, new EventArgs());
        }

        private void OnlineHelpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if(_activeHelpControl != null)
                HelpManager.RequestHelp(_activeHelpControl.Context);
        }

    }
}
