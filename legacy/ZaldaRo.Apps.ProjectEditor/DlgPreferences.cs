/*
 * Lets the user edit the application preferences in a modal dialog. The constructor builds the
 * controls, fills the start-up combo and then binds each control to a named preference through an
 * ObjectUiMapper, which loads the current values into the controls. OK validates the mapper,
 * writes the control values back and persists them. Cancel closes without saving. With KeyPreview
 * on, the form sees F1 before the focused control does and asks for help on the preferences topic.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZaldaRo.Libraries.Core;
using BrisaLin.Presentation.Controls;
using BrisaLin.Presentation.Forms;

namespace ZaldaRo.Apps.ProjectEditor
{
    public partial class DlgPreferences : Form
    {
        public DlgPreferences()
        {
            InitializeComponent();
            // The combo gets its items before the mapper is created, so the StartUpAction value
            // that the mapper loads has a matching item to select.
            InitialiseCombos();
            InitialiseMapper();
        }

        private void InitialiseMapper()
        {
            _mapper = new ObjectUiMapper("Preferences");
            _mapper.Maps.Add(new ObjectUiComboBoxMap("StartUpAction", _startupProject));
            _mapper.Maps.Add(new ObjectUiCheckBoxMap("AutoInsertDbgMacro", chkDebugOrRelease));
            _mapper.Maps.Add(new ObjectUiCheckBoxMap("OverwriteManifests", chkOverwriteOnBuild));
            _mapper.Maps.Add(new ObjectUiCheckBoxMap("ShowPublishPage", chkShowPublishPage));
            _mapper.Maps.Add(new ObjectUiCheckBoxMap("ShowOutputDirectory", chkShowOutputDirectory));
            _mapper.Maps.Add(new ObjectUiCheckBoxMap("CreateMissingDirectories", _createMissingOutputDirs));
            _mapper.Maps.Add(new ObjectUiCheckBoxMap("ShowHelpPanel", _showHelpChk));
            // The maps only take effect once Load copies the stored values into the controls, so
            // every map must be added before this call.
            _mapper.Load(ZaldaRo.Presentation.Preferences.Values);
        }

        private void InitialiseCombos()
        {
            List<ComboBoxItem> items = new List<ComboBoxItem>();
            items.Add(new ComboBoxItem("Open a new project", StartUpAction.NewProject));
            items.Add(new ComboBoxItem("Open the most recent project", StartUpAction.MostRecentProject));

            // Each item shows its Name text, and selecting it yields its StartUpAction Value.
            _startupProject.DataSource = items;
            _startupProject.DisplayMember = "Name";
            _startupProject.ValueMember = "Value";
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // If validation fails the dialog stays open and nothing is written.
            if (_mapper.Validate())
            {
                // The mapper first writes the control values into the preference values, and only
                // then is the preferences instance saved, so the saved data includes this dialog's
                // changes.
                _mapper.Save();
                ZaldaRo.Presentation.Preferences.Instance.Save();
                // The OK button has no DialogResult of its own, so the result is set here only
                // after a successful save.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void DlgPreferences_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                BrisaLin.Libraries.Presentation.HelpManager.RequestHelp("preferences");
            }
        }

        private void DlgPreferences_Load(object sender, EventArgs e)
        {
            // Puts the focus on the start-up combo when the dialog opens.
            _startupProject.Select();
        }
    }
}
