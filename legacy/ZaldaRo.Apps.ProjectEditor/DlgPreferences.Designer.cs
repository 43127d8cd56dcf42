namespace ZaldaRo.Apps.ProjectEditor
{
    partial class DlgPreferences
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tcPreferences = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this._showHelpChk = new System.Windows.Forms.CheckBox();
            this.chkDebugOrRelease = new System.Windows.Forms.CheckBox();
            this._startupProject = new System.Windows.Forms.ComboBox();
            this.lblStartUp = new System.Windows.Forms.Label();
            this.tpBuild = new System.Windows.Forms.TabPage();
            this.chkShowOutputDirectory = new System.Windows.Forms.CheckBox();
            this.chkShowPublishPage = new System.Windows.Forms.CheckBox();
            this.chkOverwriteOnBuild = new System.Windows.Forms.CheckBox();
            this._createMissingOutputDirs = new System.Windows.Forms.CheckBox();
            this._buildHeader = new ZaldaRo.Libraries.Presentation.GroupHeader();
            this._postBuildHeader = new ZaldaRo.Libraries.Presentation.GroupHeader();
            this.tcPreferences.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpBuild.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(327, 229);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(246, 229);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // tcPreferences
            // 
            this.tcPreferences.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tcPreferences.Controls.Add(this.tpGeneral);
            this.tcPreferences.Controls.Add(this.tpBuild);
            this.tcPreferences.Location = new System.Drawing.Point(12, 12);
            this.tcPreferences.Name = "tcPreferences";
            this.tcPreferences.SelectedIndex = 0;
            this.tcPreferences.Size = new System.Drawing.Size(390, 211);
            this.tcPreferences.TabIndex = 0;
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this._showHelpChk);
            this.tpGeneral.Controls.Add(this.chkDebugOrRelease);
            this.tpGeneral.Controls.Add(this._startupProject);
            this.tpGeneral.Controls.Add(this.lblStartUp);
            this.tpGeneral.Location = new System.Drawing.Point(4, 22);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneral.Size = new System.Drawing.Size(382, 185);
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = "General";
            this.tpGeneral.UseVisualStyleBackColor = true;
            // 
            // _showHelpChk
            // 
            this._showHelpChk.AutoSize = true;
            this._showHelpChk.Location = new System.Drawing.Point(9, 100);
            this._showHelpChk.Name = "_showHelpChk";
            this._showHelpChk.Size = new System.Drawing.Size(138, 17);
            this._showHelpChk.TabIndex = 2;
            this._showHelpChk.Text = "Show context help area";
            this._showHelpChk.UseVisualStyleBackColor = true;
            // 
            // chkDebugOrRelease
            // 
            this.chkDebugOrRelease.Location = new System.Drawing.Point(9, 62);
            this.chkDebugOrRelease.Name = "chkDebugOrRelease";
            this.chkDebugOrRelease.Size = new System.Drawing.Size(367, 32);
            this.chkDebugOrRelease.TabIndex = 1;
            this.chkDebugOrRelease.Text = "Automatically replace \"Debug\" or \"Release\" in inclusion rules with the <DebugOrR" +
                "elease> macro";
            this.chkDebugOrRelease.UseVisualStyleBackColor = true;
            // 
            // _startupProject
            // 
            this._startupProject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._startupProject.FormattingEnabled = true;
            this._startupProject.Location = new System.Drawing.Point(9, 29);
            this._startupProject.Name = "_startupProject";
            this._startupProject.Size = new System.Drawing.Size(367, 21);
            this._startupProject.TabIndex = 0;
            // 
            // lblStartUp
            // 
            this.lblStartUp.AutoSize = true;
            this.lblStartUp.Location = new System.Drawing.Point(6, 13);
            this.lblStartUp.Name = "lblStartUp";
            this.lblStartUp.Size = new System.Drawing.Size(139, 13);
            this.lblStartUp.TabIndex = 0;
            this.lblStartUp.Text = "When the application starts:";
            // 
            // tpBuild
            // 
            this.tpBuild.Controls.Add(this._postBuildHeader);
            this.tpBuild.Controls.Add(this._buildHeader);
            this.tpBuild.Controls.Add(this._createMissingOutputDirs);
            this.tpBuild.Controls.Add(this.chkShowOutputDirectory);
            this.tpBuild.Controls.Add(this.chkShowPublishPage);
            this.tpBuild.Controls.Add(this.chkOverwriteOnBuild);
            this.tpBuild.Location = new System.Drawing.Point(4, 22);
            this.tpBuild.Name = "tpBuild";
            this.tpBuild.Size = new System.Drawing.Size(382, 185);
            this.tpBuild.TabIndex = 1;
            this.tpBuild.Text = "Build Options";
            this.tpBuild.UseVisualStyleBackColor = true;
            // 
            // chkShowOutputDirectory
            // 
            this.chkShowOutputDirectory.AutoSize = true;
            this.chkShowOutputDirectory.Location = new System.Drawing.Point(13, 135);
            this.chkShowOutputDirectory.Name = "chkShowOutputDirectory";
            this.chkShowOutputDirectory.Size = new System.Drawing.Size(257, 17);
            this.chkShowOutputDirectory.TabIndex = 2;
            this.chkShowOutputDirectory.Text = "Open the output directory after a successful build";
            this.chkShowOutputDirectory.UseVisualStyleBackColor = true;
            // 
            // chkShowPublishPage
            // 
            this.chkShowPublishPage.AutoSize = true;
            this.chkShowPublishPage.Location = new System.Drawing.Point(13, 112);
            this.chkShowPublishPage.Name = "chkShowPublishPage";
            this.chkShowPublishPage.Size = new System.Drawing.Size(273, 17);
            this.chkShowPublishPage.TabIndex = 1;
            this.chkShowPublishPage.Text = "Display the deployment page after a successful build";
            this.chkShowPublishPage.UseVisualStyleBackColor = true;
            // 
            // chkOverwriteOnBuild
            // 
            this.chkOverwriteOnBuild.AutoSize = true;
            this.chkOverwriteOnBuild.Location = new System.Drawing.Point(13, 34);
            this.chkOverwriteOnBuild.Name = "chkOverwriteOnBuild";
            this.chkOverwriteOnBuild.Size = new System.Drawing.Size(239, 17);
            this.chkOverwriteOnBuild.TabIndex = 0;
            this.chkOverwriteOnBuild.Text = "Overwrite existing deployments when building";
            this.chkOverwriteOnBuild.UseVisualStyleBackColor = true;
            // 
            // _createMissingOutputDirs
            // 
            this._createMissingOutputDirs.AutoSize = true;
            this._createMissingOutputDirs.Location = new System.Drawing.Point(13, 57);
            this._createMissingOutputDirs.Name = "_createMissingOutputDirs";
            this._createMissingOutputDirs.Size = new System.Drawing.Size(222, 17);
            this._createMissingOutputDirs.TabIndex = 3;
            this._createMissingOutputDirs.Text = "Create output directories if they don\'t exist";
            this._createMissingOutputDirs.UseVisualStyleBackColor = true;
            // 
            // _buildHeader
            // 
            this._buildHeader.Location = new System.Drawing.Point(13, 7);
            this._buildHeader.Name = "_buildHeader";
            this._buildHeader.Size = new System.Drawing.Size(355, 28);
            this._buildHeader.TabIndex = 4;
            this._buildHeader.TabStop = false;
            this._buildHeader.Text = "Build";
            // 
            // _postBuildHeader
            // 
            this._postBuildHeader.Location = new System.Drawing.Point(14, 85);
            this._postBuildHeader.Name = "_postBuildHeader";
            this._postBuildHeader.Size = new System.Drawing.Size(355, 28);
            this._postBuildHeader.TabIndex = 5;
            this._postBuildHeader.TabStop = false;
            this._postBuildHeader.Text = "Post Build";
            // 
            // DlgPreferences
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(414, 264);
            this.ControlBox = false;
            this.Controls.Add(this.tcPreferences);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgPreferences";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Preferences";
            this.Load += new System.EventHandler(this.DlgPreferences_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DlgPreferences_KeyDown);
            this.tcPreferences.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpGeneral.PerformLayout();
            this.tpBuild.ResumeLayout(false);
            this.tpBuild.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TabControl tcPreferences;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.Label lblStartUp;
        private System.Windows.Forms.ComboBox _startupProject;
        private System.Windows.Forms.TabPage tpBuild;
        private System.Windows.Forms.CheckBox chkOverwriteOnBuild;
        private System.Windows.Forms.CheckBox chkShowPublishPage;
        private System.Windows.Forms.CheckBox chkDebugOrRelease;
        private System.Windows.Forms.CheckBox _showHelpChk;
        private System.Windows.Forms.CheckBox chkShowOutputDirectory;
        private Libraries.Presentation.GroupHeader _postBuildHeader;
        private Libraries.Presentation.GroupHeader _buildHeader;
        private System.Windows.Forms.CheckBox _createMissingOutputDirs;
        private BrisaLin.Presentation.Forms.ObjectUiMapper _mapper;
    }
}
