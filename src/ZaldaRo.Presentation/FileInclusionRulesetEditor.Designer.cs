namespace ZaldaRo.Presentation
{
    partial class FileInclusionRulesetEditor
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
            this.lvDeployedFiles = new System.Windows.Forms.ListView();
            this.colFileRule = new System.Windows.Forms.ColumnHeader();
            this.colDir = new System.Windows.Forms.ColumnHeader();
            this.colFile = new System.Windows.Forms.ColumnHeader();
            this.colInstallFileTo = new System.Windows.Forms.ColumnHeader();
            this.colFileDownGrp = new System.Windows.Forms.ColumnHeader();
            this.lvFileInclusions = new System.Windows.Forms.ListView();
            this.colRule = new System.Windows.Forms.ColumnHeader();
            this.colFileOrDir = new System.Windows.Forms.ColumnHeader();
            this.colInstallTo = new System.Windows.Forms.ColumnHeader();
            this.colGroup = new System.Windows.Forms.ColumnHeader();
            this.btnBrowseCfgFile = new System.Windows.Forms.Button();
            this.txtCfgFile = new ZaldaRo.Presentation.MacroTextBox();
            this.lblConfigFile = new System.Windows.Forms.Label();
            this.btnBrowseIconFile = new System.Windows.Forms.Button();
            this.txtIconFile = new ZaldaRo.Presentation.MacroTextBox();
            this.lblIconFile = new System.Windows.Forms.Label();
            this.btnBrowseExeFile = new System.Windows.Forms.Button();
            this.lblExeFile = new System.Windows.Forms.Label();
            this.txtExeFile = new ZaldaRo.Presentation.MacroTextBox();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnAddFiles = new System.Windows.Forms.Button();
            this.gbSpecialFiles = new System.Windows.Forms.GroupBox();
            this.scFiles = new System.Windows.Forms.SplitContainer();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.lblFileInclusionRules = new System.Windows.Forms.Label();
            this._removeDuplicatesChk = new System.Windows.Forms.CheckBox();
            this.lblResolvedFiles = new System.Windows.Forms.Label();
            this.gbSpecialFiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scFiles)).BeginInit();
            this.scFiles.Panel1.SuspendLayout();
            this.scFiles.Panel2.SuspendLayout();
            this.scFiles.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvDeployedFiles
            // 
            this.lvDeployedFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvDeployedFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colFileRule,
            this.colDir,
            this.colFile,
            this.colInstallFileTo,
            this.colFileDownGrp});
            this.lvDeployedFiles.Location = new System.Drawing.Point(0, 42);
            this.lvDeployedFiles.Name = "lvDeployedFiles";
            this.lvDeployedFiles.Size = new System.Drawing.Size(853, 203);
            this.lvDeployedFiles.TabIndex = 0;
            this.lvDeployedFiles.TabStop = false;
            this.lvDeployedFiles.UseCompatibleStateImageBehavior = false;
            this.lvDeployedFiles.View = System.Windows.Forms.View.Details;
            // 
            // colFileRule
            // 
            this.colFileRule.Text = "Rule";
            this.colFileRule.Width = 80;
            // 
            // colDir
            // 
            this.colDir.Text = "Directory";
            this.colDir.Width = 325;
            // 
            // colFile
            // 
            this.colFile.Text = "File";
            this.colFile.Width = 125;
            // 
            // colInstallFileTo
            // 
            this.colInstallFileTo.Text = "Install To";
            this.colInstallFileTo.Width = 150;
            // 
            // colFileDownGrp
            // 
            this.colFileDownGrp.Text = "Download Group";
            this.colFileDownGrp.Width = 120;
            // 
            // lvFileInclusions
            // 
            this.lvFileInclusions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvFileInclusions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colRule,
            this.colFileOrDir,
            this.colInstallTo,
            this.colGroup});
            this.lvFileInclusions.FullRowSelect = true;
            this.lvFileInclusions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvFileInclusions.HideSelection = false;
            this.lvFileInclusions.LabelWrap = false;
            this.lvFileInclusions.Location = new System.Drawing.Point(0, 16);
            this.lvFileInclusions.Name = "lvFileInclusions";
            this.lvFileInclusions.ShowGroups = false;
            this.lvFileInclusions.Size = new System.Drawing.Size(791, 109);
            this.lvFileInclusions.TabIndex = 0;
            this.lvFileInclusions.UseCompatibleStateImageBehavior = false;
            this.lvFileInclusions.View = System.Windows.Forms.View.Details;
            this.lvFileInclusions.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvFileInclusions_KeyDown);
            this.lvFileInclusions.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvFileInclusions_MouseDoubleClick);
            // 
            // colRule
            // 
            this.colRule.Text = "Rule";
            this.colRule.Width = 80;
            // 
            // colFileOrDir
            // 
            this.colFileOrDir.Text = "File / Directory";
            this.colFileOrDir.Width = 400;
            // 
            // colInstallTo
            // 
            this.colInstallTo.Text = "Install To";
            this.colInstallTo.Width = 150;
            // 
            // colGroup
            // 
            this.colGroup.Text = "Download Group";
            this.colGroup.Width = 120;
            // 
            // btnBrowseCfgFile
            // 
            this.btnBrowseCfgFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseCfgFile.Location = new System.Drawing.Point(805, 71);
            this.btnBrowseCfgFile.Name = "btnBrowseCfgFile";
            this.btnBrowseCfgFile.Size = new System.Drawing.Size(38, 20);
            this.btnBrowseCfgFile.TabIndex = 5;
            this.btnBrowseCfgFile.Text = "...";
            this.btnBrowseCfgFile.UseVisualStyleBackColor = true;
            this.btnBrowseCfgFile.Click += new System.EventHandler(this.btnBrowseCfgFile_Click);
            // 
            // txtCfgFile
            // 
            this.txtCfgFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCfgFile.Location = new System.Drawing.Point(130, 72);
            this.txtCfgFile.Mandatory = false;
            this.txtCfgFile.MaxLength = 500;
            this.txtCfgFile.Name = "txtCfgFile";
            this.txtCfgFile.Size = new System.Drawing.Size(669, 20);
            this.txtCfgFile.TabIndex = 4;
            this.txtCfgFile.UserDefinedMacrosOnly = false;
            // 
            // lblConfigFile
            // 
            this.lblConfigFile.AutoSize = true;
            this.lblConfigFile.Location = new System.Drawing.Point(6, 75);
            this.lblConfigFile.Name = "lblConfigFile";
            this.lblConfigFile.Size = new System.Drawing.Size(97, 13);
            this.lblConfigFile.TabIndex = 26;
            this.lblConfigFile.Text = "Config File (.config)";
            // 
            // btnBrowseIconFile
            // 
            this.btnBrowseIconFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseIconFile.Location = new System.Drawing.Point(805, 45);
            this.btnBrowseIconFile.Name = "btnBrowseIconFile";
            this.btnBrowseIconFile.Size = new System.Drawing.Size(38, 20);
            this.btnBrowseIconFile.TabIndex = 3;
            this.btnBrowseIconFile.Text = "...";
            this.btnBrowseIconFile.UseVisualStyleBackColor = true;
            this.btnBrowseIconFile.Click += new System.EventHandler(this.btnBrowseIconFile_Click);
            // 
            // txtIconFile
            // 
            this.txtIconFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtIconFile.Location = new System.Drawing.Point(130, 46);
            this.txtIconFile.Mandatory = false;
            this.txtIconFile.MaxLength = 500;
            this.txtIconFile.Name = "txtIconFile";
            this.txtIconFile.Size = new System.Drawing.Size(669, 20);
            this.txtIconFile.TabIndex = 2;
            this.txtIconFile.UserDefinedMacrosOnly = false;
            // 
            // lblIconFile
            // 
            this.lblIconFile.AutoSize = true;
            this.lblIconFile.Location = new System.Drawing.Point(6, 49);
            this.lblIconFile.Name = "lblIconFile";
            this.lblIconFile.Size = new System.Drawing.Size(73, 13);
            this.lblIconFile.TabIndex = 23;
            this.lblIconFile.Text = "Icon File (.ico)";
            // 
            // btnBrowseExeFile
            // 
            this.btnBrowseExeFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseExeFile.Location = new System.Drawing.Point(805, 19);
            this.btnBrowseExeFile.Name = "btnBrowseExeFile";
            this.btnBrowseExeFile.Size = new System.Drawing.Size(38, 20);
            this.btnBrowseExeFile.TabIndex = 1;
            this.btnBrowseExeFile.Text = "...";
            this.btnBrowseExeFile.UseVisualStyleBackColor = true;
            this.btnBrowseExeFile.Click += new System.EventHandler(this.btnBrowseExeFile_Click);
            // 
            // lblExeFile
            // 
            this.lblExeFile.AutoSize = true;
            this.lblExeFile.Location = new System.Drawing.Point(6, 22);
            this.lblExeFile.Name = "lblExeFile";
            this.lblExeFile.Size = new System.Drawing.Size(87, 13);
            this.lblExeFile.TabIndex = 21;
            this.lblExeFile.Text = "Entry Point (.exe)";
            // 
            // txtExeFile
            // 
            this.txtExeFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExeFile.BackColor = System.Drawing.SystemColors.Info;
            this.txtExeFile.Location = new System.Drawing.Point(130, 19);
            this.txtExeFile.Mandatory = true;
            this.txtExeFile.MaxLength = 500;
            this.txtExeFile.Name = "txtExeFile";
            this.txtExeFile.Size = new System.Drawing.Size(669, 20);
            this.txtExeFile.TabIndex = 0;
            this.txtExeFile.UserDefinedMacrosOnly = false;
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemove.Location = new System.Drawing.Point(797, 74);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(56, 23);
            this.btnRemove.TabIndex = 3;
            this.btnRemove.Text = "Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEdit.Location = new System.Drawing.Point(797, 45);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(56, 23);
            this.btnEdit.TabIndex = 2;
            this.btnEdit.Text = "Edit...";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnAddFiles
            // 
            this.btnAddFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddFiles.Location = new System.Drawing.Point(797, 16);
            this.btnAddFiles.Name = "btnAddFiles";
            this.btnAddFiles.Size = new System.Drawing.Size(56, 23);
            this.btnAddFiles.TabIndex = 1;
            this.btnAddFiles.Text = "Add...";
            this.btnAddFiles.UseVisualStyleBackColor = true;
            this.btnAddFiles.Click += new System.EventHandler(this.btnAddFiles_Click);
            // 
            // gbSpecialFiles
            // 
            this.gbSpecialFiles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbSpecialFiles.Controls.Add(this.txtCfgFile);
            this.gbSpecialFiles.Controls.Add(this.txtExeFile);
            this.gbSpecialFiles.Controls.Add(this.lblExeFile);
            this.gbSpecialFiles.Controls.Add(this.btnBrowseCfgFile);
            this.gbSpecialFiles.Controls.Add(this.btnBrowseExeFile);
            this.gbSpecialFiles.Controls.Add(this.lblIconFile);
            this.gbSpecialFiles.Controls.Add(this.lblConfigFile);
            this.gbSpecialFiles.Controls.Add(this.txtIconFile);
            this.gbSpecialFiles.Controls.Add(this.btnBrowseIconFile);
            this.gbSpecialFiles.Location = new System.Drawing.Point(3, 3);
            this.gbSpecialFiles.Name = "gbSpecialFiles";
            this.gbSpecialFiles.Size = new System.Drawing.Size(853, 100);
            this.gbSpecialFiles.TabIndex = 0;
            this.gbSpecialFiles.TabStop = false;
            this.gbSpecialFiles.Text = "Special Files";
            // 
            // scFiles
            // 
            this.scFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scFiles.BackColor = System.Drawing.Color.MediumSeaGreen;
            this.scFiles.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.scFiles.Location = new System.Drawing.Point(3, 109);
            this.scFiles.Name = "scFiles";
            this.scFiles.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scFiles.Panel1
            // 
            this.scFiles.Panel1.BackColor = System.Drawing.Color.White;
            this.scFiles.Panel1.Controls.Add(this.btnDown);
            this.scFiles.Panel1.Controls.Add(this.btnUp);
            this.scFiles.Panel1.Controls.Add(this.lblFileInclusionRules);
            this.scFiles.Panel1.Controls.Add(this.btnRemove);
            this.scFiles.Panel1.Controls.Add(this.btnEdit);
            this.scFiles.Panel1.Controls.Add(this.lvFileInclusions);
            this.scFiles.Panel1.Controls.Add(this.btnAddFiles);
            this.scFiles.Panel1MinSize = 128;
            // 
            // scFiles.Panel2
            // 
            this.scFiles.Panel2.BackColor = System.Drawing.Color.White;
            this.scFiles.Panel2.Controls.Add(this._removeDuplicatesChk);
            this.scFiles.Panel2.Controls.Add(this.lblResolvedFiles);
            this.scFiles.Panel2.Controls.Add(this.lvDeployedFiles);
            this.scFiles.Panel2MinSize = 125;
            this.scFiles.Size = new System.Drawing.Size(853, 377);
            this.scFiles.SplitterDistance = 128;
            this.scFiles.SplitterWidth = 3;
            this.scFiles.TabIndex = 35;
            this.scFiles.TabStop = false;
            // 
            // btnDown
            // 
            this.btnDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDown.Location = new System.Drawing.Point(827, 103);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(26, 23);
            this.btnDown.TabIndex = 5;
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // btnUp
            // 
            this.btnUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUp.Location = new System.Drawing.Point(797, 103);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(26, 23);
            this.btnUp.TabIndex = 4;
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // lblFileInclusionRules
            // 
            this.lblFileInclusionRules.AutoSize = true;
            this.lblFileInclusionRules.Location = new System.Drawing.Point(0, 0);
            this.lblFileInclusionRules.Name = "lblFileInclusionRules";
            this.lblFileInclusionRules.Size = new System.Drawing.Size(92, 13);
            this.lblFileInclusionRules.TabIndex = 4;
            this.lblFileInclusionRules.Text = "File inclusion rules";
            // 
            // _removeDuplicatesChk
            // 
            this._removeDuplicatesChk.AutoSize = true;
            this._removeDuplicatesChk.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._removeDuplicatesChk.Location = new System.Drawing.Point(0, 3);
            this._removeDuplicatesChk.Name = "_removeDuplicatesChk";
            this._removeDuplicatesChk.Size = new System.Drawing.Size(393, 17);
            this._removeDuplicatesChk.TabIndex = 2;
            this._removeDuplicatesChk.Text = "Automatically exclude duplicate assemblies (those with identical strong names)";
            this._removeDuplicatesChk.UseVisualStyleBackColor = true;
            this._removeDuplicatesChk.CheckedChanged += new System.EventHandler(this.RemoveDuplicatesChk_CheckedChanged);
            // 
            // lblResolvedFiles
            // 
            this.lblResolvedFiles.AutoSize = true;
            this.lblResolvedFiles.Location = new System.Drawing.Point(0, 26);
            this.lblResolvedFiles.Name = "lblResolvedFiles";
            this.lblResolvedFiles.Size = new System.Drawing.Size(122, 13);
            this.lblResolvedFiles.TabIndex = 1;
            this.lblResolvedFiles.Text = "Files that will be installed";
            // 
            // FileInclusionRulesetEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.scFiles);
            this.Controls.Add(this.gbSpecialFiles);
            this.Name = "FileInclusionRulesetEditor";
            this.Size = new System.Drawing.Size(859, 489);
            this.gbSpecialFiles.ResumeLayout(false);
            this.gbSpecialFiles.PerformLayout();
            this.scFiles.Panel1.ResumeLayout(false);
            this.scFiles.Panel1.PerformLayout();
            this.scFiles.Panel2.ResumeLayout(false);
            this.scFiles.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scFiles)).EndInit();
            this.scFiles.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView lvDeployedFiles;
        private System.Windows.Forms.ColumnHeader colDir;
        private System.Windows.Forms.ColumnHeader colInstallFileTo;
        private System.Windows.Forms.ColumnHeader colFileDownGrp;
        private System.Windows.Forms.ListView lvFileInclusions;
        private System.Windows.Forms.ColumnHeader colFileOrDir;
        private System.Windows.Forms.ColumnHeader colInstallTo;
        private System.Windows.Forms.ColumnHeader colGroup;
        private System.Windows.Forms.Button btnBrowseCfgFile;
        private ZaldaRo.Presentation.MacroTextBox txtCfgFile;
        private System.Windows.Forms.Label lblConfigFile;
        private System.Windows.Forms.Button btnBrowseIconFile;
        private ZaldaRo.Presentation.MacroTextBox txtIconFile;
        private System.Windows.Forms.Label lblIconFile;
        private System.Windows.Forms.Button btnBrowseExeFile;
        private System.Windows.Forms.Label lblExeFile;
        private ZaldaRo.Presentation.MacroTextBox txtExeFile;
        private System.Windows.Forms.GroupBox gbSpecialFiles;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnAddFiles;
        private System.Windows.Forms.SplitContainer scFiles;
        private System.Windows.Forms.Label lblResolvedFiles;
        private System.Windows.Forms.Label lblFileInclusionRules;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.ColumnHeader colRule;
        private System.Windows.Forms.ColumnHeader colFileRule;
        private System.Windows.Forms.ColumnHeader colFile;
        private System.Windows.Forms.CheckBox _removeDuplicatesChk;
    }
}
