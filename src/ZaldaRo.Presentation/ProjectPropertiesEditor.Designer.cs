namespace ZaldaRo.Presentation
{
    partial class ProjectPropertiesEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            this.chkUseRelaivePaths = new System.Windows.Forms.CheckBox();
            this.chkUseDotDeploy = new System.Windows.Forms.CheckBox();
            this.lblCulture = new System.Windows.Forms.Label();
            this.txtCulture = new System.Windows.Forms.TextBox();
            this.lblProcessor = new System.Windows.Forms.Label();
            this.lblDebugOrRelease = new System.Windows.Forms.Label();
            this.cmbDebugOrRelease = new System.Windows.Forms.ComboBox();
            this._detectProcessorChk = new System.Windows.Forms.CheckBox();
            this._processorCombo = new System.Windows.Forms.ComboBox();
            this._ignoreWarningsChk = new System.Windows.Forms.CheckBox();
            this._replaceMacrosInCfgFile = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // chkUseRelaivePaths
            // 
            this.chkUseRelaivePaths.AutoSize = true;
            this.chkUseRelaivePaths.Location = new System.Drawing.Point(90, 0);
            this.chkUseRelaivePaths.Name = "chkUseRelaivePaths";
            this.chkUseRelaivePaths.Size = new System.Drawing.Size(263, 17);
            this.chkUseRelaivePaths.TabIndex = 0;
            this.chkUseRelaivePaths.Text = "Save file references as paths relative to project file";
            this.chkUseRelaivePaths.UseVisualStyleBackColor = true;
            this.chkUseRelaivePaths.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProjectPropertiesEditor_KeyDown);
            // 
            // chkUseDotDeploy
            // 
            this.chkUseDotDeploy.AutoSize = true;
            this.chkUseDotDeploy.Location = new System.Drawing.Point(90, 23);
            this.chkUseDotDeploy.Name = "chkUseDotDeploy";
            this.chkUseDotDeploy.Size = new System.Drawing.Size(233, 17);
            this.chkUseDotDeploy.TabIndex = 1;
            this.chkUseDotDeploy.Text = "Add .deploy file extension to deployable files";
            this.chkUseDotDeploy.UseVisualStyleBackColor = true;
            this.chkUseDotDeploy.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProjectPropertiesEditor_KeyDown);
            // 
            // lblCulture
            // 
            this.lblCulture.AutoSize = true;
            this.lblCulture.Location = new System.Drawing.Point(-3, 122);
            this.lblCulture.Name = "lblCulture";
            this.lblCulture.Size = new System.Drawing.Size(40, 13);
            this.lblCulture.TabIndex = 4;
            this.lblCulture.Text = "Culture";
            // 
            // txtCulture
            // 
            this.txtCulture.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCulture.Location = new System.Drawing.Point(90, 119);
            this.txtCulture.MaxLength = 50;
            this.txtCulture.Name = "txtCulture";
            this.txtCulture.Size = new System.Drawing.Size(278, 20);
            this.txtCulture.TabIndex = 3;
            this.txtCulture.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProjectPropertiesEditor_KeyDown);
            // 
            // lblProcessor
            // 
            this.lblProcessor.AutoSize = true;
            this.lblProcessor.Location = new System.Drawing.Point(-3, 164);
            this.lblProcessor.Name = "lblProcessor";
            this.lblProcessor.Size = new System.Drawing.Size(54, 13);
            this.lblProcessor.TabIndex = 7;
            this.lblProcessor.Text = "Processor";
            // 
            // lblDebugOrRelease
            // 
            this.lblDebugOrRelease.AutoSize = true;
            this.lblDebugOrRelease.Location = new System.Drawing.Point(-3, 95);
            this.lblDebugOrRelease.Name = "lblDebugOrRelease";
            this.lblDebugOrRelease.Size = new System.Drawing.Size(69, 13);
            this.lblDebugOrRelease.TabIndex = 8;
            this.lblDebugOrRelease.Text = "Configuration";
            // 
            // cmbDebugOrRelease
            // 
            this.cmbDebugOrRelease.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDebugOrRelease.FormattingEnabled = true;
            this.cmbDebugOrRelease.Location = new System.Drawing.Point(90, 92);
            this.cmbDebugOrRelease.Name = "cmbDebugOrRelease";
            this.cmbDebugOrRelease.Size = new System.Drawing.Size(278, 21);
            this.cmbDebugOrRelease.TabIndex = 2;
            this.cmbDebugOrRelease.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProjectPropertiesEditor_KeyDown);
            // 
            // _detectProcessorChk
            // 
            this._detectProcessorChk.AutoSize = true;
            this._detectProcessorChk.Location = new System.Drawing.Point(90, 144);
            this._detectProcessorChk.Name = "_detectProcessorChk";
            this._detectProcessorChk.Size = new System.Drawing.Size(184, 17);
            this._detectProcessorChk.TabIndex = 9;
            this._detectProcessorChk.Text = "Detect processor from Entry Point";
            this._detectProcessorChk.UseVisualStyleBackColor = true;
            this._detectProcessorChk.CheckedChanged += new System.EventHandler(this.DetectProcessorChk_CheckedChanged);
            // 
            // _processorCombo
            // 
            this._processorCombo.FormattingEnabled = true;
            this._processorCombo.Location = new System.Drawing.Point(90, 161);
            this._processorCombo.Name = "_processorCombo";
            this._processorCombo.Size = new System.Drawing.Size(278, 21);
            this._processorCombo.TabIndex = 10;
            // 
            // _ignoreWarningsChk
            // 
            this._ignoreWarningsChk.AutoSize = true;
            this._ignoreWarningsChk.Location = new System.Drawing.Point(90, 46);
            this._ignoreWarningsChk.Name = "_ignoreWarningsChk";
            this._ignoreWarningsChk.Size = new System.Drawing.Size(167, 17);
            this._ignoreWarningsChk.TabIndex = 11;
            this._ignoreWarningsChk.Text = "Ignore warnings during deploy";
            this._ignoreWarningsChk.UseVisualStyleBackColor = true;
            // 
            // _replaceMacrosInCfgFile
            // 
            this._replaceMacrosInCfgFile.AutoSize = true;
            this._replaceMacrosInCfgFile.Location = new System.Drawing.Point(90, 69);
            this._replaceMacrosInCfgFile.Name = "_replaceMacrosInCfgFile";
            this._replaceMacrosInCfgFile.Size = new System.Drawing.Size(273, 17);
            this._replaceMacrosInCfgFile.TabIndex = 12;
            this._replaceMacrosInCfgFile.Text = "Expand macro placeholders in config file during build";
            this._replaceMacrosInCfgFile.UseVisualStyleBackColor = true;
            // 
            // ProjectPropertiesEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._replaceMacrosInCfgFile);
            this.Controls.Add(this._ignoreWarningsChk);
            this.Controls.Add(this._processorCombo);
            this.Controls.Add(this._detectProcessorChk);
            this.Controls.Add(this.cmbDebugOrRelease);
            this.Controls.Add(this.lblDebugOrRelease);
            this.Controls.Add(this.lblProcessor);
            this.Controls.Add(this.txtCulture);
            this.Controls.Add(this.lblCulture);
            this.Controls.Add(this.chkUseDotDeploy);
            this.Controls.Add(this.chkUseRelaivePaths);
            this.Name = "ProjectPropertiesEditor";
            this.Size = new System.Drawing.Size(368, 195);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProjectPropertiesEditor_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chkUseRelaivePaths;
        private System.Windows.Forms.CheckBox chkUseDotDeploy;
        private System.Windows.Forms.Label lblCulture;
        private System.Windows.Forms.TextBox txtCulture;
        private System.Windows.Forms.Label lblProcessor;
        private System.Windows.Forms.Label lblDebugOrRelease;
        private System.Windows.Forms.ComboBox cmbDebugOrRelease;
        private System.Windows.Forms.CheckBox _detectProcessorChk;
        private System.Windows.Forms.ComboBox _processorCombo;
        private System.Windows.Forms.CheckBox _ignoreWarningsChk;
        private System.Windows.Forms.CheckBox _replaceMacrosInCfgFile;
    }
}
