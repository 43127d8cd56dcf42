using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ZaldaRo.ManifestBuilder;
using ZaldaRo.Presentation.Controls;

namespace ZaldaRo.Presentation
{
    /// <summary>
    /// Text box whose context menu inserts a macro at the caret: the current project's macros,
    /// and the built-in ones unless UserDefinedMacrosOnly is set.
    /// </summary>
    public class MacroTextBox : MandatoryTextBox
    {
        private bool _userDefinedMacrosOnly = false;

        public MacroTextBox()
        {
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Opening += new CancelEventHandler(ContextMenuStrip_Opening);
        }

        /// <summary>
        /// When true, only the project's own macros are offered.
        /// </summary>
        public bool UserDefinedMacrosOnly
        {
            get { return _userDefinedMacrosOnly; }
            set { _userDefinedMacrosOnly = value; }
        }

        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // The names are read each time the menu opens, so they follow the project's macros.
            List<string> names = new List<string>(MacroManager.CurrentProjectMacroNames);
            if (!_userDefinedMacrosOnly)
                names.AddRange(MacroManager.BuiltInMacroNames);

            ContextMenuStrip.Items.Clear();
            foreach (string name in names)
                ContextMenuStrip.Items.Add(name, null, new System.EventHandler(MacroItem_Click));

            e.Cancel = names.Count == 0;
        }

        private void MacroItem_Click(object sender, System.EventArgs e)
        {
            SelectedText = ((ToolStripItem)sender).Text;
        }
    }
}
