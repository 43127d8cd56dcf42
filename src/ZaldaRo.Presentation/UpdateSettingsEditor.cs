/*
 * Binds a project's automatic-update settings to the editor's check box, radio buttons, interval
 * number, unit combo and version editor through property maps, and keeps each section's enabled
 * state consistent with the current choices. The constructor builds the controls, fills the unit
 * combo and sets up the mapper. After that, the ObjectLoaded event and every CheckedChanged
 * handler call RefreshEnabled.
 */
#region using

using System;
using System.Windows.Forms;
using ZaldaRo.Configuration;
using ZaldaRo.Core;
using ZaldaRo.Presentation.Controls;
using ZaldaRo.Presentation.Forms;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;

#endregion

namespace ZaldaRo.Presentation
{
	public partial class UpdateSettingsEditor : ProjectNodeEditor
	{
		#region Ctor & Base overrides

		public UpdateSettingsEditor()
		{
			InitializeComponent();
			InitialiseCombos();
			InitialiseMapper();
			// Refreshing after each load makes the enabled state follow the loaded values rather
			// than the designer's defaults.
			ObjectLoaded += UpdateSettingsEditor_ObjectLoaded;
		}

		private void UpdateSettingsEditor_ObjectLoaded(object sender, EventArgs e)
		{
			RefreshEnabled();
		}

		private void InitialiseCombos()
		{
			// The items are the UpdateUnit values themselves, so the combo's selection is an enum
			// value. They are listed in the order Days, Hours, Weeks.
			cmbCheckInterval.Items.Add(UpdateUnit.Days);
			cmbCheckInterval.Items.Add(UpdateUnit.Hours);
			cmbCheckInterval.Items.Add(UpdateUnit.Weeks);
		}

		protected override string GetMapperName()
		{
			return "UpdateSettingsEditor";
		}

		public override string DisplayName
		{
			get { return "Automatic Updates"; }
		}

		public override string Summary
		{
			get
			{
				return "This screen allows you to fine tune how your application will be updated once it has been installed on the users " +
					"system.\nClickOnce offers various options for upgrade strategies, all of which can be controlled from this screen.";
			}
		}

		protected override void InitialiseMaps(ObjectUiMapCollection maps)
		{
			maps.Add(new ObjectUiCheckBoxMap("UpdatesEnabled", chkEnableUpdates));
			maps.Add(new ObjectUiNumericUpDownMap("UpdateInterval", nudCheckInterval));
			maps.Add(new ObjectUiComboBoxMap("UpdateIntervalUnit", cmbCheckInterval));

			// Two radio buttons map to the same boolean property, and the third argument is the
			// value each button stands for. Here rbForeground stands for true and rbBackground for
			// false.
			maps.Add(new ObjectUiRadioButtonMap("ForegroundUpdates", rbForeground, true));
			maps.Add(new ObjectUiRadioButtonMap("ForegroundUpdates", rbBackground, false));
			maps.Add(new ObjectUiRadioButtonMap("AlwaysCheckForUpdates", rbAlwaysCheck, true));
			maps.Add(new ObjectUiRadioButtonMap("AlwaysCheckForUpdates", rbCheckInterval, false));

			maps.Add(new ObjectUiObjectMap("MinimumVersion", veMinimumVersion));
			maps.Add(new ObjectUiRadioButtonMap("EnforceMinimumVersion", _enforceCustomVersion, true));
			maps.Add(new ObjectUiRadioButtonMap("EnforceMinimumVersion", _enforceLatestVersion, true));
				maps.Add(new ObjectUiRadioButtonMap("EnforceLatestVersion", _enforceCustomVersion, false));
				maps.Add(new ObjectUiRadioButtonMap("EnforceLatestVersion", _enforceLatestVersion, true));
			maps.Add(new ObjectUiRadioButtonMap("EnforceMinimumVersion", _noMinimumVersion, false));
		}

		#endregion

		#region Private stuff

		private void chkEnableUpdates_CheckedChanged(object sender, EventArgs e)
		{
			RefreshEnabled();
		}

		private void rbCheckInterval_CheckedChanged(object sender, EventArgs e)
		{
			RefreshEnabled();
		}

		private void rbAlwaysCheck_CheckedChanged(object sender, EventArgs e)
		{
			RefreshEnabled();
		}

		private void RefreshEnabled()
		{
			bool updatesAreEnabled = chkEnableUpdates.Checked;
			bool backgroundUpdatesEnabled = rbBackground.Checked;

			_updateModePanel.Enabled = updatesAreEnabled;
			// The interval settings apply only to background updates. For example, with updates on
			// and Foreground selected, the whole interval panel is disabled.
			_updateIntervalPanel.Enabled = updatesAreEnabled && backgroundUpdatesEnabled;
			_minimumVersionPanel.Enabled = updatesAreEnabled;

			// When updates are off, the inner controls keep their last state, because their
			// disabled parent panels already switch them off.
			if(updatesAreEnabled)
			{
				// With Background and "Check every" selected, the number and unit can be edited.
				// With "Always check" selected, both are disabled.
				nudCheckInterval.Enabled = rbCheckInterval.Checked && backgroundUpdatesEnabled;
				cmbCheckInterval.Enabled = rbCheckInterval.Checked && backgroundUpdatesEnabled;
			
				// The version editor can be edited only while the custom minimum version option is
				// chosen.
				veMinimumVersion.Enabled = _enforceCustomVersion.Checked;
			}
		}

		private void Version_CheckedChanged(object sender, EventArgs e)
		{
			RefreshEnabled();
		}

		private void Background_CheckedChanged(object sender, EventArgs e)
		{
			RefreshEnabled();
		}

		#endregion
	}
}
