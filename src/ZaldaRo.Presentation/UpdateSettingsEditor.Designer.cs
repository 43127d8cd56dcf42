using ZaldaRo.Presentation.Controls;

namespace ZaldaRo.Presentation
{
	partial class UpdateSettingsEditor
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.rbBackground = new System.Windows.Forms.RadioButton();
			this.rbForeground = new System.Windows.Forms.RadioButton();
			this.chkEnableUpdates = new System.Windows.Forms.CheckBox();
			this._enforceCustomVersion = new System.Windows.Forms.RadioButton();
			this._enforceLatestVersion = new System.Windows.Forms.RadioButton();
			this._noMinimumVersion = new System.Windows.Forms.RadioButton();
			this._updateModePanel = new System.Windows.Forms.Panel();
			this.groupHeader2 = new ZaldaRo.Presentation.GroupHeader();
			this._updateIntervalPanel = new System.Windows.Forms.Panel();
			this.groupHeader3 = new ZaldaRo.Presentation.GroupHeader();
			this.cmbCheckInterval = new System.Windows.Forms.ComboBox();
			this.rbCheckInterval = new System.Windows.Forms.RadioButton();
			this.rbAlwaysCheck = new System.Windows.Forms.RadioButton();
			this.nudCheckInterval = new System.Windows.Forms.NumericUpDown();
			this._minimumVersionPanel = new System.Windows.Forms.Panel();
			this.groupHeader4 = new ZaldaRo.Presentation.GroupHeader();
			this.veMinimumVersion = new VersionEditor();
			this.groupHeader1 = new ZaldaRo.Presentation.GroupHeader();
			this._updateModePanel.SuspendLayout();
			this._updateIntervalPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudCheckInterval)).BeginInit();
			this._minimumVersionPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// rbBackground
			// 
			this.rbBackground.AutoSize = true;
			this.rbBackground.Location = new System.Drawing.Point(6, 57);
			this.rbBackground.Name = "rbBackground";
			this.rbBackground.Size = new System.Drawing.Size(470, 17);
			this.rbBackground.TabIndex = 2;
			this.rbBackground.TabStop = true;
			this.rbBackground.Text = "Background Updates - Updates are performed in the background AFTER the application starts";
			this.rbBackground.UseVisualStyleBackColor = true;
			this.rbBackground.CheckedChanged += new System.EventHandler(this.Background_CheckedChanged);
			// 
			// rbForeground
			// 
			this.rbForeground.AutoSize = true;
			this.rbForeground.Location = new System.Drawing.Point(6, 34);
			this.rbForeground.Name = "rbForeground";
			this.rbForeground.Size = new System.Drawing.Size(372, 17);
			this.rbForeground.TabIndex = 1;
			this.rbForeground.TabStop = true;
			this.rbForeground.Text = "Foreground Updates - Updates are performed before the application starts";
			this.rbForeground.UseVisualStyleBackColor = true;
			// 
			// chkEnableUpdates
			// 
			this.chkEnableUpdates.AutoSize = true;
			this.chkEnableUpdates.Location = new System.Drawing.Point(6, 34);
			this.chkEnableUpdates.Name = "chkEnableUpdates";
			this.chkEnableUpdates.Size = new System.Drawing.Size(204, 17);
			this.chkEnableUpdates.TabIndex = 1;
			this.chkEnableUpdates.Text = "Enable ClickOnce automatic updates";
			this.chkEnableUpdates.UseVisualStyleBackColor = true;
			this.chkEnableUpdates.CheckedChanged += new System.EventHandler(this.chkEnableUpdates_CheckedChanged);
			// 
			// _enforceCustomVersion
			// 
			this._enforceCustomVersion.AutoSize = true;
			this._enforceCustomVersion.Location = new System.Drawing.Point(6, 80);
			this._enforceCustomVersion.Name = "_enforceCustomVersion";
			this._enforceCustomVersion.Size = new System.Drawing.Size(292, 17);
			this._enforceCustomVersion.TabIndex = 3;
			this._enforceCustomVersion.TabStop = true;
			this._enforceCustomVersion.Text = "Force users to run a specific (or greater) minimum version";
			this._enforceCustomVersion.UseVisualStyleBackColor = true;
			this._enforceCustomVersion.CheckedChanged += new System.EventHandler(this.Version_CheckedChanged);
			// 
			// _enforceLatestVersion
			// 
			this._enforceLatestVersion.AutoSize = true;
			this._enforceLatestVersion.Location = new System.Drawing.Point(6, 57);
			this._enforceLatestVersion.Name = "_enforceLatestVersion";
			this._enforceLatestVersion.Size = new System.Drawing.Size(238, 17);
			this._enforceLatestVersion.TabIndex = 2;
			this._enforceLatestVersion.TabStop = true;
			this._enforceLatestVersion.Text = "Force users to run the latest available version";
			this._enforceLatestVersion.UseVisualStyleBackColor = true;
			this._enforceLatestVersion.CheckedChanged += new System.EventHandler(this.Version_CheckedChanged);
			// 
			// _noMinimumVersion
			// 
			this._noMinimumVersion.AutoSize = true;
			this._noMinimumVersion.Location = new System.Drawing.Point(6, 34);
			this._noMinimumVersion.Name = "_noMinimumVersion";
			this._noMinimumVersion.Size = new System.Drawing.Size(185, 17);
			this._noMinimumVersion.TabIndex = 1;
			this._noMinimumVersion.TabStop = true;
			this._noMinimumVersion.Text = "Do not enforce a minimum version";
			this._noMinimumVersion.UseVisualStyleBackColor = true;
			this._noMinimumVersion.CheckedChanged += new System.EventHandler(this.Version_CheckedChanged);
			// 
			// _updateModePanel
			// 
			this._updateModePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this._updateModePanel.Controls.Add(this.groupHeader2);
			this._updateModePanel.Controls.Add(this.rbForeground);
			this._updateModePanel.Controls.Add(this.rbBackground);
			this._updateModePanel.Location = new System.Drawing.Point(0, 74);
			this._updateModePanel.Name = "_updateModePanel";
			this._updateModePanel.Size = new System.Drawing.Size(520, 78);
			this._updateModePanel.TabIndex = 2;
			// 
			// groupHeader2
			// 
			this.groupHeader2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupHeader2.Location = new System.Drawing.Point(0, 0);
			this.groupHeader2.Name = "groupHeader2";
			this.groupHeader2.Size = new System.Drawing.Size(520, 28);
			this.groupHeader2.TabIndex = 0;
			this.groupHeader2.Text = "Update Mode";
			// 
			// _updateIntervalPanel
			// 
			this._updateIntervalPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this._updateIntervalPanel.Controls.Add(this.groupHeader3);
			this._updateIntervalPanel.Controls.Add(this.cmbCheckInterval);
			this._updateIntervalPanel.Controls.Add(this.rbCheckInterval);
			this._updateIntervalPanel.Controls.Add(this.rbAlwaysCheck);
			this._updateIntervalPanel.Controls.Add(this.nudCheckInterval);
			this._updateIntervalPanel.Location = new System.Drawing.Point(0, 176);
			this._updateIntervalPanel.Name = "_updateIntervalPanel";
			this._updateIntervalPanel.Size = new System.Drawing.Size(520, 79);
			this._updateIntervalPanel.TabIndex = 3;
			// 
			// groupHeader3
			// 
			this.groupHeader3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupHeader3.Location = new System.Drawing.Point(0, 0);
			this.groupHeader3.Name = "groupHeader3";
			this.groupHeader3.Size = new System.Drawing.Size(520, 28);
			this.groupHeader3.TabIndex = 0;
			this.groupHeader3.Text = "Update Interval";
			// 
			// cmbCheckInterval
			// 
			this.cmbCheckInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCheckInterval.FormattingEnabled = true;
			this.cmbCheckInterval.Location = new System.Drawing.Point(142, 56);
			this.cmbCheckInterval.Name = "cmbCheckInterval";
			this.cmbCheckInterval.Size = new System.Drawing.Size(76, 21);
			this.cmbCheckInterval.TabIndex = 4;
			// 
			// rbCheckInterval
			// 
			this.rbCheckInterval.AutoSize = true;
			this.rbCheckInterval.Location = new System.Drawing.Point(6, 57);
			this.rbCheckInterval.Name = "rbCheckInterval";
			this.rbCheckInterval.Size = new System.Drawing.Size(85, 17);
			this.rbCheckInterval.TabIndex = 2;
			this.rbCheckInterval.TabStop = true;
			this.rbCheckInterval.Text = "Check every";
			this.rbCheckInterval.UseVisualStyleBackColor = true;
			this.rbCheckInterval.CheckedChanged += new System.EventHandler(this.rbCheckInterval_CheckedChanged);
			// 
			// rbAlwaysCheck
			// 
			this.rbAlwaysCheck.AutoSize = true;
			this.rbAlwaysCheck.Location = new System.Drawing.Point(6, 34);
			this.rbAlwaysCheck.Name = "rbAlwaysCheck";
			this.rbAlwaysCheck.Size = new System.Drawing.Size(147, 17);
			this.rbAlwaysCheck.TabIndex = 1;
			this.rbAlwaysCheck.TabStop = true;
			this.rbAlwaysCheck.Text = "Always check for updates";
			this.rbAlwaysCheck.UseVisualStyleBackColor = true;
			this.rbAlwaysCheck.CheckedChanged += new System.EventHandler(this.rbAlwaysCheck_CheckedChanged);
			// 
			// nudCheckInterval
			// 
			this.nudCheckInterval.Location = new System.Drawing.Point(94, 56);
			this.nudCheckInterval.Name = "nudCheckInterval";
			this.nudCheckInterval.Size = new System.Drawing.Size(45, 20);
			this.nudCheckInterval.TabIndex = 3;
			// 
			// _minimumVersionPanel
			// 
			this._minimumVersionPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this._minimumVersionPanel.Controls.Add(this.groupHeader4);
			this._minimumVersionPanel.Controls.Add(this._enforceCustomVersion);
			this._minimumVersionPanel.Controls.Add(this._enforceLatestVersion);
			this._minimumVersionPanel.Controls.Add(this._noMinimumVersion);
			this._minimumVersionPanel.Controls.Add(this.veMinimumVersion);
			this._minimumVersionPanel.Location = new System.Drawing.Point(0, 278);
			this._minimumVersionPanel.Name = "_minimumVersionPanel";
			this._minimumVersionPanel.Size = new System.Drawing.Size(520, 125);
			this._minimumVersionPanel.TabIndex = 4;
			// 
			// groupHeader4
			// 
			this.groupHeader4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupHeader4.Location = new System.Drawing.Point(0, 0);
			this.groupHeader4.Name = "groupHeader4";
			this.groupHeader4.Size = new System.Drawing.Size(520, 28);
			this.groupHeader4.TabIndex = 0;
			this.groupHeader4.Text = "Minimum Version";
			// 
			// veMinimumVersion
			// 
			this.veMinimumVersion.AllowRevisionWildChars = false;
			this.veMinimumVersion.Location = new System.Drawing.Point(24, 103);
			this.veMinimumVersion.Name = "veMinimumVersion";
			this.veMinimumVersion.RevisionEnabled = true;
			this.veMinimumVersion.Size = new System.Drawing.Size(219, 20);
			this.veMinimumVersion.TabIndex = 4;
			// 
			// groupHeader1
			// 
			this.groupHeader1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupHeader1.Location = new System.Drawing.Point(0, 0);
			this.groupHeader1.Name = "groupHeader1";
			this.groupHeader1.Size = new System.Drawing.Size(520, 28);
			this.groupHeader1.TabIndex = 0;
			this.groupHeader1.Text = "Automatic Updates";
			// 
			// UpdateSettingsEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._minimumVersionPanel);
			this.Controls.Add(this._updateIntervalPanel);
			this.Controls.Add(this._updateModePanel);
			this.Controls.Add(this.groupHeader1);
			this.Controls.Add(this.chkEnableUpdates);
			this.Name = "UpdateSettingsEditor";
			this.Size = new System.Drawing.Size(520, 407);
			this._updateModePanel.ResumeLayout(false);
			this._updateModePanel.PerformLayout();
			this._updateIntervalPanel.ResumeLayout(false);
			this._updateIntervalPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudCheckInterval)).EndInit();
			this._minimumVersionPanel.ResumeLayout(false);
			this._minimumVersionPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.RadioButton rbBackground;
		private System.Windows.Forms.RadioButton rbForeground;
		private System.Windows.Forms.CheckBox chkEnableUpdates;
		private VersionEditor veMinimumVersion;
		private System.Windows.Forms.RadioButton _enforceCustomVersion;
		private System.Windows.Forms.RadioButton _enforceLatestVersion;
		private System.Windows.Forms.RadioButton _noMinimumVersion;
		private ZaldaRo.Presentation.GroupHeader groupHeader1;
		private System.Windows.Forms.Panel _updateModePanel;
		private System.Windows.Forms.Panel _updateIntervalPanel;
		private System.Windows.Forms.ComboBox cmbCheckInterval;
		private System.Windows.Forms.RadioButton rbCheckInterval;
		private System.Windows.Forms.RadioButton rbAlwaysCheck;
		private System.Windows.Forms.NumericUpDown nudCheckInterval;
		private System.Windows.Forms.Panel _minimumVersionPanel;
		private ZaldaRo.Presentation.GroupHeader groupHeader2;
		private ZaldaRo.Presentation.GroupHeader groupHeader3;
		private ZaldaRo.Presentation.GroupHeader groupHeader4;
	}
}
