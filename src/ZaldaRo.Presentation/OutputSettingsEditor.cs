/*
 * Hosts the project editor page for the output settings. It offers two modes: generate manifest
 * names automatically under one output directory, or give each manifest file path exactly. The two
 * radio buttons pick the mode. InitialiseMaps binds each setting to its control.
 * RefreshControlStatus enables only the controls for the chosen mode, and it runs after an object
 * loads and whenever either radio button changes. The browse buttons pass their text box and
 * CurrentProject to MacroBrowseButtonHelper, which fills in the chosen path.
 */
using System;
using System.Windows.Forms;
using ZaldaRo.Presentation.Forms;

namespace ZaldaRo.Presentation
{
	public class OutputSettingsEditor : ProjectNodeEditor
	{
        public OutputSettingsEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // The maps in InitialiseMaps refer to controls that InitializeComponent creates, so
            // the mapper is set up after that call.
            InitialiseMapper();

			// Loading an object can change which radio button is checked, so enabled states are
			// recomputed once loading is done.
			ObjectLoaded += OutputSettingsEditor_ObjectLoaded;
		}

		private void OutputSettingsEditor_ObjectLoaded(object sender, EventArgs e)
		{
			RefreshControlStatus();
		}

        protected override string GetMapperName()
        {
            return "OutputSettingsEditor";
        }

        public override string DisplayName
        {
            get
            {
                return "Output";
            }
        }


        public override string Summary
        {
            get
            {
                return "Use this page to configure where on your network you want the ClickOnce manifests to be built to.";
            }
        }

        protected override void InitialiseMaps(ObjectUiMapCollection maps)
        {
            maps.Add(new ObjectUiTextBoxMap("ManifestOutputDirectory", txtOutputDirectory));
            // Both radio maps bind the same GenerateManifestNames value, and the third argument is
            // the value each button stands for. True checks rbAutomatedOutput and false checks
            // rbManualOutput.
            maps.Add(new ObjectUiRadioButtonMap("GenerateManifestNames", rbAutomatedOutput, true));
            maps.Add(new ObjectUiRadioButtonMap("GenerateManifestNames", rbManualOutput, false));
            maps.Add(new ObjectUiTextBoxMap("DeploymentManifestFile", txtDeploymentManifestFile));
            maps.Add(new ObjectUiTextBoxMap("ApplicationManifestFile", txtApplicationManifestFile));
            maps.Add(new ObjectUiTextBoxMap("DepManToAppManPath", txtDepManToAppMan));
        }

		/// <summary>
		/// Switching modes raises CheckedChanged on both buttons, so the refresh runs twice. This
		/// does no harm because it only copies the Checked states.
		/// </summary>
		private void rbAutomatedOutput_CheckedChanged(object sender, EventArgs e)
		{
			RefreshControlStatus();
		}

		private void rbManualOutput_CheckedChanged(object sender, EventArgs e)
		{
			RefreshControlStatus();
		}

		/// <summary>
		/// Example: with rbManualOutput checked, the output directory box and its browse button are
		/// disabled, while the three manifest boxes and their two browse buttons are enabled. If
		/// neither button is checked, all seven are disabled.
		/// </summary>
		private void RefreshControlStatus()
		{
			txtOutputDirectory.Enabled = rbAutomatedOutput.Checked;
			btnBrowseOutputDir.Enabled = rbAutomatedOutput.Checked;
			txtApplicationManifestFile.Enabled = rbManualOutput.Checked;
			txtDeploymentManifestFile.Enabled = rbManualOutput.Checked;
			txtDepManToAppMan.Enabled = rbManualOutput.Checked;
			btnBrowseAppManifest.Enabled = rbManualOutput.Checked;
			btnBrowseDepManifest.Enabled = rbManualOutput.Checked;
		}

		private void btnBrowseOutputDir_Click(object sender, EventArgs e)
		{
			MacroBrowseButtonHelper.BrowseForDirectory(txtOutputDirectory, "Select a directory for the deployment files to be created in.", this, CurrentProject);
		}

		private void btnBrowseDepManifest_Click(object sender, EventArgs e)
		{
            // The arguments are the dialog filter, the title and the default extension used for
            // the file name.
            MacroBrowseButtonHelper.BrowseForOutputFile(txtDeploymentManifestFile, "Deployment Manifest Files (*.application)|*.application", "Specify a filename for the Deployment Manifest", "application", this, CurrentProject);
		}

		private void btnBrowseAppManifest_Click(object sender, EventArgs e)
		{
            MacroBrowseButtonHelper.BrowseForOutputFile(txtApplicationManifestFile, "Application Manifest Files (*.manifest)|*.manifest", "Specify a filename for the Application Manifest", "manifest", this, CurrentProject);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components starts as null, and InitializeComponent here never assigns it, so this
			// branch only runs if something else sets it.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.txtDepManToAppMan = new ZaldaRo.Presentation.MacroTextBox();
            this.lblDepManToAppMan = new System.Windows.Forms.Label();
            this.rbManualOutput = new System.Windows.Forms.RadioButton();
            this.rbAutomatedOutput = new System.Windows.Forms.RadioButton();
            this.txtOutputDirectory = new ZaldaRo.Presentation.MacroTextBox();
            this.lblOutputDirectory = new System.Windows.Forms.Label();
            this.btnBrowseOutputDir = new System.Windows.Forms.Button();
            this.btnBrowseDepManifest = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.btnBrowseAppManifest = new System.Windows.Forms.Button();
            this.txtDeploymentManifestFile = new ZaldaRo.Presentation.MacroTextBox();
            this.txtApplicationManifestFile = new ZaldaRo.Presentation.MacroTextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.groupHeader1 = new global::ZaldaRo.Presentation.GroupHeader();
            this.SuspendLayout();
            // 
            // txtDepManToAppMan
            // 
            this.txtDepManToAppMan.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDepManToAppMan.Location = new System.Drawing.Point(23, 257);
            this.txtDepManToAppMan.Mandatory = false;
            this.txtDepManToAppMan.MaxLength = 500;
            this.txtDepManToAppMan.Name = "txtDepManToAppMan";
            this.txtDepManToAppMan.Size = new System.Drawing.Size(629, 20);
            this.txtDepManToAppMan.TabIndex = 13;
            this.txtDepManToAppMan.UserDefinedMacrosOnly = false;
            // 
            // lblDepManToAppMan
            // 
            this.lblDepManToAppMan.AutoSize = true;
            this.lblDepManToAppMan.Location = new System.Drawing.Point(20, 241);
            this.lblDepManToAppMan.Name = "lblDepManToAppMan";
            this.lblDepManToAppMan.Size = new System.Drawing.Size(634, 13);
            this.lblDepManToAppMan.TabIndex = 12;
            this.lblDepManToAppMan.Text = "Path from Deployment Manifest to Application Manifest. (Leave this blank unless m" +
    "anifests are being deployed to separate machines.)";
            // 
            // rbManualOutput
            // 
            this.rbManualOutput.AutoSize = true;
            this.rbManualOutput.Location = new System.Drawing.Point(3, 116);
            this.rbManualOutput.Name = "rbManualOutput";
            this.rbManualOutput.Size = new System.Drawing.Size(159, 17);
            this.rbManualOutput.TabIndex = 2;
            this.rbManualOutput.TabStop = true;
            this.rbManualOutput.Text = "Specify manifest files exactly";
            this.rbManualOutput.UseVisualStyleBackColor = true;
            this.rbManualOutput.CheckedChanged += new System.EventHandler(this.rbManualOutput_CheckedChanged);
            // 
            // rbAutomatedOutput
            // 
            this.rbAutomatedOutput.AutoSize = true;
            this.rbAutomatedOutput.Location = new System.Drawing.Point(3, 34);
            this.rbAutomatedOutput.Name = "rbAutomatedOutput";
            this.rbAutomatedOutput.Size = new System.Drawing.Size(441, 17);
            this.rbAutomatedOutput.TabIndex = 1;
            this.rbAutomatedOutput.TabStop = true;
            this.rbAutomatedOutput.Text = "Generate manifest names automatically. (This option creates a new directory per v" +
    "ersion)";
            this.rbAutomatedOutput.UseVisualStyleBackColor = true;
            this.rbAutomatedOutput.CheckedChanged += new System.EventHandler(this.rbAutomatedOutput_CheckedChanged);
            // 
            // txtOutputDirectory
            // 
            this.txtOutputDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOutputDirectory.BackColor = System.Drawing.SystemColors.Info;
            this.txtOutputDirectory.Location = new System.Drawing.Point(23, 80);
            this.txtOutputDirectory.Mandatory = true;
            this.txtOutputDirectory.MaxLength = 500;
            this.txtOutputDirectory.Name = "txtOutputDirectory";
            this.txtOutputDirectory.Size = new System.Drawing.Size(585, 20);
            this.txtOutputDirectory.TabIndex = 4;
            this.txtOutputDirectory.UserDefinedMacrosOnly = false;
            // 
            // lblOutputDirectory
            // 
            this.lblOutputDirectory.AutoSize = true;
            this.lblOutputDirectory.Location = new System.Drawing.Point(20, 64);
            this.lblOutputDirectory.Name = "lblOutputDirectory";
            this.lblOutputDirectory.Size = new System.Drawing.Size(84, 13);
            this.lblOutputDirectory.TabIndex = 3;
            this.lblOutputDirectory.Text = "Output Directory";
            // 
            // btnBrowseOutputDir
            // 
            this.btnBrowseOutputDir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseOutputDir.Location = new System.Drawing.Point(614, 80);
            this.btnBrowseOutputDir.Name = "btnBrowseOutputDir";
            this.btnBrowseOutputDir.Size = new System.Drawing.Size(38, 20);
            this.btnBrowseOutputDir.TabIndex = 5;
            this.btnBrowseOutputDir.Text = "...";
            this.btnBrowseOutputDir.UseVisualStyleBackColor = true;
            this.btnBrowseOutputDir.Click += new System.EventHandler(this.btnBrowseOutputDir_Click);
            // 
            // btnBrowseDepManifest
            // 
            this.btnBrowseDepManifest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseDepManifest.Location = new System.Drawing.Point(614, 161);
            this.btnBrowseDepManifest.Name = "btnBrowseDepManifest";
            this.btnBrowseDepManifest.Size = new System.Drawing.Size(38, 20);
            this.btnBrowseDepManifest.TabIndex = 8;
            this.btnBrowseDepManifest.Text = "...";
            this.btnBrowseDepManifest.UseVisualStyleBackColor = true;
            this.btnBrowseDepManifest.Click += new System.EventHandler(this.btnBrowseDepManifest_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 145);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(188, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Deployment Manifest File (.application)";
            // 
            // btnBrowseAppManifest
            // 
            this.btnBrowseAppManifest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseAppManifest.Location = new System.Drawing.Point(614, 209);
            this.btnBrowseAppManifest.Name = "btnBrowseAppManifest";
            this.btnBrowseAppManifest.Size = new System.Drawing.Size(38, 20);
            this.btnBrowseAppManifest.TabIndex = 11;
            this.btnBrowseAppManifest.Text = "...";
            this.btnBrowseAppManifest.UseVisualStyleBackColor = true;
            this.btnBrowseAppManifest.Click += new System.EventHandler(this.btnBrowseAppManifest_Click);
            // 
            // txtDeploymentManifestFile
            // 
            this.txtDeploymentManifestFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDeploymentManifestFile.BackColor = System.Drawing.SystemColors.Info;
            this.txtDeploymentManifestFile.Location = new System.Drawing.Point(23, 161);
            this.txtDeploymentManifestFile.Mandatory = true;
            this.txtDeploymentManifestFile.MaxLength = 500;
            this.txtDeploymentManifestFile.Name = "txtDeploymentManifestFile";
            this.txtDeploymentManifestFile.Size = new System.Drawing.Size(585, 20);
            this.txtDeploymentManifestFile.TabIndex = 7;
            this.txtDeploymentManifestFile.UserDefinedMacrosOnly = false;
            // 
            // txtApplicationManifestFile
            // 
            this.txtApplicationManifestFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtApplicationManifestFile.BackColor = System.Drawing.SystemColors.Info;
            this.txtApplicationManifestFile.Location = new System.Drawing.Point(23, 209);
            this.txtApplicationManifestFile.Mandatory = true;
            this.txtApplicationManifestFile.MaxLength = 500;
            this.txtApplicationManifestFile.Name = "txtApplicationManifestFile";
            this.txtApplicationManifestFile.Size = new System.Drawing.Size(585, 20);
            this.txtApplicationManifestFile.TabIndex = 10;
            this.txtApplicationManifestFile.UserDefinedMacrosOnly = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(20, 193);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(172, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "Application Manifest File (.manifest)";
            // 
            // groupHeader1
            // 
            this.groupHeader1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupHeader1.Location = new System.Drawing.Point(0, 0);
            this.groupHeader1.Name = "groupHeader1";
            this.groupHeader1.Size = new System.Drawing.Size(670, 28);
            this.groupHeader1.TabIndex = 0;
            this.groupHeader1.TabStop = false;
            this.groupHeader1.Text = "Manifest Files";
            // 
            // OutputSettingsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupHeader1);
            this.Controls.Add(this.txtDepManToAppMan);
            this.Controls.Add(this.lblDepManToAppMan);
            this.Controls.Add(this.rbAutomatedOutput);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtApplicationManifestFile);
            this.Controls.Add(this.rbManualOutput);
            this.Controls.Add(this.txtDeploymentManifestFile);
            this.Controls.Add(this.btnBrowseAppManifest);
            this.Controls.Add(this.txtOutputDirectory);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblOutputDirectory);
            this.Controls.Add(this.btnBrowseDepManifest);
            this.Controls.Add(this.btnBrowseOutputDir);
            this.Name = "OutputSettingsEditor";
            this.Size = new System.Drawing.Size(670, 298);
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion

		private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RadioButton rbManualOutput;
		private System.Windows.Forms.RadioButton rbAutomatedOutput;
        private ZaldaRo.Presentation.MacroTextBox txtOutputDirectory;
		private System.Windows.Forms.Label lblOutputDirectory;
		private System.Windows.Forms.Button btnBrowseOutputDir;
		private System.Windows.Forms.Button btnBrowseDepManifest;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnBrowseAppManifest;
        private ZaldaRo.Presentation.MacroTextBox txtDeploymentManifestFile;
        private ZaldaRo.Presentation.MacroTextBox txtApplicationManifestFile;
		private System.Windows.Forms.Label label5;
        private ZaldaRo.Presentation.MacroTextBox txtDepManToAppMan;
		private System.Windows.Forms.Label lblDepManToAppMan;
		private GroupHeader groupHeader1;
    }
}
