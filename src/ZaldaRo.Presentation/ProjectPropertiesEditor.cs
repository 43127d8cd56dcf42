/*
 * Edits a project's properties in a WinForms control by pairing each checkbox, combo box and text
 * box with a property name through the inherited mapper. The constructor builds the designer
 * controls, fills both combo boxes and only then sets up the mapper, so the combos already hold
 * their items when mapping starts. Pressing F1 on the bound controls or the editor opens the
 * project properties help, and ticking processor detection locks the manual processor choice.
 */
#region

using System.Collections.Generic;
using System.Windows.Forms;
using ZaldaRo.Core;
using ZaldaRo.Presentation.Controls;
using ZaldaRo.Presentation.Forms;

#endregion

namespace ZaldaRo.Presentation
{
    /// <summary>
    /// Control for editing ProjectProperties object
    /// </summary>
    public partial class ProjectPropertiesEditor : UiMapperControl
    {
        public ProjectPropertiesEditor()
        {
            InitializeComponent();

            InitialiseCombos();
            InitialiseMapper();
        }

        protected override string GetMapperName()
        {
            return "ProjectPropertiesEditor";
        }

        private void InitialiseCombos()
        {
            // Initialize Debug-Or-Release values with friendly names
            cmbDebugOrRelease.Items.Clear();
            // The configuration combo is bound to a list of name and value pairs, so the user sees
            // the label while the selected value is the DebugOrRelease enum; the processor combo
            // holds plain strings instead.
            var debugOrReleaseValues = new List<ComboBoxItem>
                                           {
                                               new ComboBoxItem("Debug", DebugOrRelease.Debug),
                                               new ComboBoxItem("Release", DebugOrRelease.Release)
                                           };
            cmbDebugOrRelease.DataSource = debugOrReleaseValues;
            cmbDebugOrRelease.DisplayMember = "Name";
            cmbDebugOrRelease.ValueMember = "Value";

            // Initialize Processor Values
            _processorCombo.Items.Clear();
            _processorCombo.Items.Add("msil");
            _processorCombo.Items.Add("x86");
            _processorCombo.Items.Add("ia64");
            _processorCombo.Items.Add("amd64");

        }

        /// <summary>
        /// The first argument of each map names the property its control is bound to.
        /// </summary>
        protected override void InitialiseMaps(ObjectUiMapCollection maps)
        {
            maps.Add(new ObjectUiCheckBoxMap("IgnoreWarnings", _ignoreWarningsChk));
            maps.Add(new ObjectUiCheckBoxMap("UseDotDeployExt", chkUseDotDeploy));
            maps.Add(new ObjectUiCheckBoxMap("UseRelativePaths", chkUseRelaivePaths));
            maps.Add(new ObjectUiComboBoxMap("DebugOrRelease", cmbDebugOrRelease));
            maps.Add(new ObjectUiTextBoxMap("Culture", txtCulture));
            maps.Add(new ObjectUiComboBoxMap("Processor", _processorCombo));
            maps.Add(new ObjectUiCheckBoxMap("DetectProcessor", _detectProcessorChk));
            maps.Add(new ObjectUiCheckBoxMap("ReplaceMacrosInConfigFile", _replaceMacrosInCfgFile));

        }


        private void ProjectPropertiesEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                HelpManager.RequestHelp("project_properties");
            }
        }

        private void DetectProcessorChk_CheckedChanged(object sender, System.EventArgs e)
        {
            // While detection is ticked the combo is disabled, so a processor cannot be picked by
            // hand at the same time.
            _processorCombo.Enabled = !_detectProcessorChk.Checked;
        }
    }
}
