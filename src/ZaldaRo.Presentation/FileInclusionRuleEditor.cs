/*
 * A WinForms editor panel for one file inclusion rule. The user picks either a single file or a
 * directory with include and exclude patterns, and sets where and how the matched files are
 * installed. The constructor builds the controls, fills the download group combo and then creates
 * the data mapper, so the combo items exist before InitialiseMaps binds the combo to
 * DownloadGroup. The checked-change handlers all lead to RefreshControlStatus, which enables only
 * the controls that apply to the current choices. OnValidateValues requires the path for the
 * chosen mode and then defers to the base validation.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using ZaldaRo.Presentation.Forms;
using ZaldaRo.Presentation.Controls;
using ZaldaRo.Core;

namespace ZaldaRo.Presentation
{
	public class FileInclusionRuleEditor : ZaldaRo.Presentation.ProjectNodeEditor
	{
        #region Controls

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblRuleName;
        private MacroTextBox txtFile;
        private System.Windows.Forms.RadioButton rbFile;
        private System.Windows.Forms.TextBox txtIncludePattern;
        private System.Windows.Forms.Label lblIncludePattern;
        private System.Windows.Forms.RadioButton rbDirectory;
        private MacroTextBox txtDirectory;
        private System.Windows.Forms.Label lblDirectory;
        private System.Windows.Forms.GroupBox gbFiles;
        private System.Windows.Forms.Button btnBrowseDir;
        private System.Windows.Forms.Button btnBrowseFile;
        private System.Windows.Forms.GroupBox gbInstallOptions;
        private System.Windows.Forms.TextBox txtInstallTo;
        private System.Windows.Forms.Label lblInstallPath;
        private System.Windows.Forms.CheckBox chkMaintainFolders;
        private System.Windows.Forms.Label lblMaintainFoldersTip;
        private System.Windows.Forms.RadioButton rbDataFiles;
        private System.Windows.Forms.TextBox txtInstallPrefix;
        private System.Windows.Forms.RadioButton rbAppFiles;
        private System.Windows.Forms.ComboBox cmbFileGroup;
        private System.Windows.Forms.Label label1;
        private ZaldaRo.Presentation.Controls.MandatoryTextBox txtRuleName;
        private System.Windows.Forms.Label lblDownloadGroup;
        private System.Windows.Forms.Label lblMaintainFolders;
        private System.Windows.Forms.Label lblFile;
        private System.Windows.Forms.CheckBox chkRecursive;
        private System.Windows.Forms.Label lblRecursive;
        private System.Windows.Forms.TextBox txtExcludePattern;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;

        #endregion

        #region Constructor

        /// <summary>
        /// Create the editor
        /// </summary>
        /// <param name="groups">List of download groups for the project</param>
        public FileInclusionRuleEditor(StringCollection groups)
		{
            // WinForms Initialisation
			InitializeComponent();

            // Additional Initialisation
            this.InitialiseCombos(groups);

            // Create the dialog/data mapper
            this.InitialiseMapper();
		}

        #endregion

        #region Overrides

        /// <summary>
        /// Return a name to use for the dialogs datamapper name
        /// </summary>
        protected override string GetMapperName()
        {
            // The mapper name is a fixed string, and DisplayName returns the same value, so
            // changing it renames both.
            return "FileInclusionRuleEditor";
        }
        
        public override string DisplayName 
	    { 
		    get 
            {
                return this.GetMapperName();
            } 
	    }

        /// <summary>
        /// Called prior to saving the dialog, used to validate the dialogs data
        /// </summary>
        /// <returns>True if the values pass, otherwise false</returns>
        protected override bool OnValidateValues()
        {
            // Only the path for the selected mode is required, since the other path box is
            // disabled. For example, with rbDirectory checked and a directory of "   ", the
            // trimmed length is 0, so a warning is shown, focus moves to txtDirectory and saving
            // stops. When rbDirectory is not checked, the file box is the one tested.
            if (this.rbDirectory.Checked)
            {
                if (this.txtDirectory.Text.Trim().Length == 0)
                {
                    StdMessageBox.ShowWarning("Please enter a directory");
                    this.txtDirectory.Focus();

                    return false;
                }
            }
            else
            {
                if (this.txtFile.Text.Trim().Length == 0)
                {
                    StdMessageBox.ShowWarning("Please enter a file");
                    this.txtFile.Focus();

                    return false;
                }
            }

            // The base checks run only after the mode-specific path has passed.
            return base.OnValidateValues();
        }

        /// <summary>
        /// Populate the dialog with the data stored in the Maps
        /// </summary>
        protected override void InitialiseMaps(ObjectUiMapCollection maps)
        {
            // RuleName is the only map with a Required condition. File and Directory are checked
            // in OnValidateValues instead, because which one is needed depends on the selected
            // mode.
            maps.Add(new ObjectUiTextBoxMap("RuleName", this.txtRuleName, new ObjectUiMapCondition_Required()));

            maps.Add(new ObjectUiTextBoxMap("File", this.txtFile));
            maps.Add(new ObjectUiTextBoxMap("Directory", this.txtDirectory));
            maps.Add(new ObjectUiTextBoxMap("IncludePattern", this.txtIncludePattern));
            maps.Add(new ObjectUiTextBoxMap("ExcludePattern", this.txtExcludePattern));
            maps.Add(new ObjectUiCheckBoxMap("MaintainFolders", this.chkMaintainFolders));
            maps.Add(new ObjectUiCheckBoxMap("Recursive", this.chkRecursive));
            maps.Add(new ObjectUiTextBoxMap("InstallDirectory", this.txtInstallTo));
            maps.Add(new ObjectUiComboBoxMap("DownloadGroup", this.cmbFileGroup));
            // Each radio button is paired with the enum value it stands for. IncludeMode and
            // FileType are therefore each represented by two buttons that share one property name.
            maps.Add(new ObjectUiRadioButtonMap("IncludeMode", this.rbFile, FileIncludeMode.File));
            maps.Add(new ObjectUiRadioButtonMap("IncludeMode", this.rbDirectory, FileIncludeMode.Directory));
            maps.Add(new ObjectUiRadioButtonMap("FileType", this.rbAppFiles, FileType.App));
            maps.Add(new ObjectUiRadioButtonMap("FileType", this.rbDataFiles, FileType.Data));
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose call, not during finalisation,
            // and the base class always gets its turn.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Every handler recomputes the state of all the dependent controls, not just the one that
        /// changed. Switching a radio pair also fires CheckedChanged on the button being unchecked,
        /// so the refresh can run twice, which gives the same result.
        /// </summary>
        private void chkRecursive_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RefreshControlStatus();
        }

        private void rbFile_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RefreshControlStatus();
        }

        private void rbDirectory_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RefreshControlStatus();
        }

        private void rbAppFiles_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RefreshControlStatus();
        }

        private void rbDataFiles_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RefreshControlStatus();
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Enable or disable the controls according to the selected options
        /// </summary>
        private void RefreshControlStatus()
        {
            // File mode enables only the file box and its browse button. Directory mode enables
            // the directory box, its browse button, both pattern boxes and the recursive checkbox.
            // If neither button is checked, all of these are disabled.
            this.txtFile.Enabled = this.rbFile.Checked;
            this.btnBrowseFile.Enabled = this.rbFile.Checked;

            this.txtDirectory.Enabled = this.rbDirectory.Checked;
            this.btnBrowseDir.Enabled = this.rbDirectory.Checked;

            this.txtIncludePattern.Enabled = this.rbDirectory.Checked;
            this.txtExcludePattern.Enabled = this.rbDirectory.Checked;
            this.chkRecursive.Enabled      = this.rbDirectory.Checked;

            // The prefix box is display-only because it is disabled in the designer. It shows the
            // root that txtInstallTo is relative to, and it falls back to the data root whenever
            // rbAppFiles is unchecked.
            if (this.rbAppFiles.Checked)
            {
                this.txtInstallPrefix.Text = "<AppDir>\\";
            }
            else
            {
                this.txtInstallPrefix.Text = "<DataDir>\\";
            }

            // Maintain folders applies only to a recursive directory rule. For example, directory
            // mode with Recursive unchecked disables it. Its checked state is left as it is, not
            // cleared.
            bool canMaintainFolders = (this.rbDirectory.Checked && this.chkRecursive.Checked);

            this.chkMaintainFolders.Enabled   = canMaintainFolders;
            this.lblMaintainFoldersTip.Enabled = canMaintainFolders;
        }

        #endregion

        #region Event Handlers

        private void btnBrowseFile_Click(object sender, EventArgs e)
        {
            // The browse helper writes into txtFile, and then the debug macro step runs on
            // whatever text the box holds.
            MacroBrowseButtonHelper.BrowseForInputFile(this.txtFile, 
                "All Files (*.*)|*.*", "Select a file to include in the deployment", this, CurrentProject);
            
            this.InsertDbgMacro(this.txtFile);
        }

        private void btnBrowseDir_Click(object sender, EventArgs e)
        {
            MacroBrowseButtonHelper.BrowseForDirectory(
              this.txtDirectory, "Select a directory to include files and sub-directories from", this, CurrentProject);
            
            // As with the file browse, the macro step is applied to the directory text after
            // browsing.
            this.InsertDbgMacro(this.txtDirectory);
        }

        private void InsertDbgMacro(TextBox textbox)
        {
            // The text is rewritten only when the user preference is on, and
            // MacroManager.InsertDbgMacro works on the whole current text.
            if (Preferences.Values.AutoInsertDbgMacro)
            {
                textbox.Text = ZaldaRo.ManifestBuilder.MacroManager.InsertDbgMacro(textbox.Text);
            }
        }

        #endregion

        #region Initialisation

        /// <summary>
        /// Populate the download group combo
        /// </summary>
        /// <param name="groups">List of download groups for the project</param>
        private void InitialiseCombos(StringCollection groups)
        {
            // Existing items are cleared before the new list is bound as the DataSource.
            this.cmbFileGroup.Items.Clear();

            List<ComboBoxItem> itemList = new List<ComboBoxItem>();

            // This placeholder carries an empty value, so choosing it stores an empty
            // DownloadGroup. Its position in the list comes from the sort below, not from being
            // added first.
            itemList.Add(new ComboBoxItem("<Required File>", string.Empty));
        
            // Each group supplies both the display name and the value, so duplicate names in
            // groups become duplicate items.
            foreach (string group in groups)
            {
                itemList.Add(new ComboBoxItem(group, group));
            }
            
            // Items are ordered by display Name using string.CompareTo, which compares by the
            // current culture.
            itemList.Sort(delegate(ComboBoxItem item1, ComboBoxItem item2)
            {
                return item1.Name.CompareTo(item2.Name);
            });
         
            // The combo displays each item's Name and uses its Value as the selected value, and
            // the DownloadGroup map reads and writes through this combo.
            this.cmbFileGroup.DataSource = itemList;
            this.cmbFileGroup.DisplayMember = "Name";
            this.cmbFileGroup.ValueMember = "Value";
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            this.lblRuleName = new System.Windows.Forms.Label();
            this.txtFile = new MacroTextBox();
            this.rbFile = new System.Windows.Forms.RadioButton();
            this.txtIncludePattern = new System.Windows.Forms.TextBox();
            this.lblIncludePattern = new System.Windows.Forms.Label();
            this.rbDirectory = new System.Windows.Forms.RadioButton();
            this.txtDirectory = new MacroTextBox();
            this.lblDirectory = new System.Windows.Forms.Label();
            this.gbFiles = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.chkRecursive = new System.Windows.Forms.CheckBox();
            this.lblRecursive = new System.Windows.Forms.Label();
            this.txtExcludePattern = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblFile = new System.Windows.Forms.Label();
            this.txtRuleName = new ZaldaRo.Presentation.Controls.MandatoryTextBox();
            this.btnBrowseDir = new System.Windows.Forms.Button();
            this.btnBrowseFile = new System.Windows.Forms.Button();
            this.chkMaintainFolders = new System.Windows.Forms.CheckBox();
            this.lblMaintainFoldersTip = new System.Windows.Forms.Label();
            this.gbInstallOptions = new System.Windows.Forms.GroupBox();
            this.lblMaintainFolders = new System.Windows.Forms.Label();
            this.lblDownloadGroup = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbFileGroup = new System.Windows.Forms.ComboBox();
            this.rbDataFiles = new System.Windows.Forms.RadioButton();
            this.txtInstallPrefix = new System.Windows.Forms.TextBox();
            this.rbAppFiles = new System.Windows.Forms.RadioButton();
            this.txtInstallTo = new System.Windows.Forms.TextBox();
            this.lblInstallPath = new System.Windows.Forms.Label();
            this.gbFiles.SuspendLayout();
            this.gbInstallOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblRuleName
            // 
            this.lblRuleName.AutoSize = true;
            this.lblRuleName.Location = new System.Drawing.Point(6, 19);
            this.lblRuleName.Name = "lblRuleName";
            this.lblRuleName.Size = new System.Drawing.Size(60, 13);
            this.lblRuleName.TabIndex = 0;
            this.lblRuleName.Text = "Rule Name";
            // 
            // txtFile
            // 
            this.txtFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFile.BackColor = System.Drawing.SystemColors.Info;
            this.txtFile.Location = new System.Drawing.Point(127, 65);
            this.txtFile.Mandatory = true;
            this.txtFile.MaxLength = 500;
            this.txtFile.Name = "txtFile";
            this.txtFile.Size = new System.Drawing.Size(624, 20);
            this.txtFile.TabIndex = 4;
            this.txtFile.UserDefinedMacrosOnly = false;
            // 
            // rbFile
            // 
            this.rbFile.AutoSize = true;
            this.rbFile.Location = new System.Drawing.Point(9, 42);
            this.rbFile.Name = "rbFile";
            this.rbFile.Size = new System.Drawing.Size(266, 17);
            this.rbFile.TabIndex = 2;
            this.rbFile.TabStop = true;
            this.rbFile.Text = "Select a single file to be included in the deployment";
            this.rbFile.UseVisualStyleBackColor = true;
            this.rbFile.CheckedChanged += new System.EventHandler(this.rbFile_CheckedChanged);
            // 
            // txtIncludePattern
            // 
            this.txtIncludePattern.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtIncludePattern.Location = new System.Drawing.Point(127, 140);
            this.txtIncludePattern.MaxLength = 30000;
            this.txtIncludePattern.Name = "txtIncludePattern";
            this.txtIncludePattern.Size = new System.Drawing.Size(234, 20);
            this.txtIncludePattern.TabIndex = 11;
            // 
            // lblIncludePattern
            // 
            this.lblIncludePattern.AutoSize = true;
            this.lblIncludePattern.Location = new System.Drawing.Point(31, 143);
            this.lblIncludePattern.Name = "lblIncludePattern";
            this.lblIncludePattern.Size = new System.Drawing.Size(79, 13);
            this.lblIncludePattern.TabIndex = 10;
            this.lblIncludePattern.Text = "Include Pattern";
            // 
            // rbDirectory
            // 
            this.rbDirectory.AutoSize = true;
            this.rbDirectory.Location = new System.Drawing.Point(9, 91);
            this.rbDirectory.Name = "rbDirectory";
            this.rbDirectory.Size = new System.Drawing.Size(336, 17);
            this.rbDirectory.TabIndex = 6;
            this.rbDirectory.TabStop = true;
            this.rbDirectory.Text = "Select a directory and use file patterns to include and exclude files";
            this.rbDirectory.UseVisualStyleBackColor = true;
            this.rbDirectory.CheckedChanged += new System.EventHandler(this.rbDirectory_CheckedChanged);
            // 
            // txtDirectory
            // 
            this.txtDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDirectory.BackColor = System.Drawing.SystemColors.Info;
            this.txtDirectory.Location = new System.Drawing.Point(127, 114);
            this.txtDirectory.Mandatory = true;
            this.txtDirectory.MaxLength = 500;
            this.txtDirectory.Name = "txtDirectory";
            this.txtDirectory.Size = new System.Drawing.Size(624, 20);
            this.txtDirectory.TabIndex = 8;
            this.txtDirectory.UserDefinedMacrosOnly = false;
            // 
            // lblDirectory
            // 
            this.lblDirectory.AutoSize = true;
            this.lblDirectory.Location = new System.Drawing.Point(31, 117);
            this.lblDirectory.Name = "lblDirectory";
            this.lblDirectory.Size = new System.Drawing.Size(49, 13);
            this.lblDirectory.TabIndex = 7;
            this.lblDirectory.Text = "Directory";
            // 
            // gbFiles
            // 
            this.gbFiles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbFiles.Controls.Add(this.label5);
            this.gbFiles.Controls.Add(this.label4);
            this.gbFiles.Controls.Add(this.label3);
            this.gbFiles.Controls.Add(this.chkRecursive);
            this.gbFiles.Controls.Add(this.lblRecursive);
            this.gbFiles.Controls.Add(this.txtExcludePattern);
            this.gbFiles.Controls.Add(this.label2);
            this.gbFiles.Controls.Add(this.lblFile);
            this.gbFiles.Controls.Add(this.txtRuleName);
            this.gbFiles.Controls.Add(this.btnBrowseDir);
            this.gbFiles.Controls.Add(this.btnBrowseFile);
            this.gbFiles.Controls.Add(this.rbFile);
            this.gbFiles.Controls.Add(this.rbDirectory);
            this.gbFiles.Controls.Add(this.lblRuleName);
            this.gbFiles.Controls.Add(this.txtDirectory);
            this.gbFiles.Controls.Add(this.txtFile);
            this.gbFiles.Controls.Add(this.lblDirectory);
            this.gbFiles.Controls.Add(this.txtIncludePattern);
            this.gbFiles.Controls.Add(this.lblIncludePattern);
            this.gbFiles.Location = new System.Drawing.Point(3, 3);
            this.gbFiles.Name = "gbFiles";
            this.gbFiles.Size = new System.Drawing.Size(801, 213);
            this.gbFiles.TabIndex = 0;
            this.gbFiles.TabStop = false;
            this.gbFiles.Text = "File Inclusion Rule";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(367, 182);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(400, 13);
            this.label5.TabIndex = 16;
            this.label5.Text = "If there are conflicts, the exclude pattern takes presedence over the include pattern";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(367, 169);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(381, 13);
            this.label4.TabIndex = 15;
            this.label4.Text = "Comma separated list of search patterns to use to exclude files. E.g. *.pdb, *.xml";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(367, 143);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(384, 13);
            this.label3.TabIndex = 12;
            this.label3.Text = "Comma separated list of search patterns to use to include files. E.g. *.dll, *.config";
            // 
            // chkRecursive
            // 
            this.chkRecursive.AutoSize = true;
            this.chkRecursive.Location = new System.Drawing.Point(127, 192);
            this.chkRecursive.Name = "chkRecursive";
            this.chkRecursive.Size = new System.Drawing.Size(15, 14);
            this.chkRecursive.TabIndex = 18;
            this.chkRecursive.UseVisualStyleBackColor = true;
            this.chkRecursive.CheckedChanged += new System.EventHandler(this.chkRecursive_CheckedChanged);
            // 
            // lblRecursive
            // 
            this.lblRecursive.Location = new System.Drawing.Point(31, 192);
            this.lblRecursive.Name = "lblRecursive";
            this.lblRecursive.Size = new System.Drawing.Size(98, 13);
            this.lblRecursive.TabIndex = 17;
            this.lblRecursive.Text = "Recursive?";
            // 
            // txtExcludePattern
            // 
            this.txtExcludePattern.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExcludePattern.Location = new System.Drawing.Point(127, 166);
            this.txtExcludePattern.MaxLength = 30000;
            this.txtExcludePattern.Name = "txtExcludePattern";
            this.txtExcludePattern.Size = new System.Drawing.Size(234, 20);
            this.txtExcludePattern.TabIndex = 14;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(31, 169);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(82, 13);
            this.label2.TabIndex = 13;
            this.label2.Text = "Exclude Pattern";
            // 
            // lblFile
            // 
            this.lblFile.AutoSize = true;
            this.lblFile.Location = new System.Drawing.Point(31, 68);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(23, 13);
            this.lblFile.TabIndex = 3;
            this.lblFile.Text = "File";
            // 
            // txtRuleName
            // 
            this.txtRuleName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRuleName.BackColor = System.Drawing.SystemColors.Info;
            this.txtRuleName.Location = new System.Drawing.Point(127, 16);
            this.txtRuleName.Mandatory = true;
            this.txtRuleName.MaxLength = 50;
            this.txtRuleName.Name = "txtRuleName";
            this.txtRuleName.Size = new System.Drawing.Size(234, 20);
            this.txtRuleName.TabIndex = 1;
            // 
            // btnBrowseDir
            // 
            this.btnBrowseDir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseDir.Location = new System.Drawing.Point(757, 114);
            this.btnBrowseDir.Name = "btnBrowseDir";
            this.btnBrowseDir.Size = new System.Drawing.Size(38, 20);
            this.btnBrowseDir.TabIndex = 9;
            this.btnBrowseDir.Text = "...";
            this.btnBrowseDir.UseVisualStyleBackColor = true;
            this.btnBrowseDir.Click += new System.EventHandler(this.btnBrowseDir_Click);
            // 
            // btnBrowseFile
            // 
            this.btnBrowseFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseFile.Location = new System.Drawing.Point(757, 65);
            this.btnBrowseFile.Name = "btnBrowseFile";
            this.btnBrowseFile.Size = new System.Drawing.Size(38, 20);
            this.btnBrowseFile.TabIndex = 5;
            this.btnBrowseFile.Text = "...";
            this.btnBrowseFile.UseVisualStyleBackColor = true;
            this.btnBrowseFile.Click += new System.EventHandler(this.btnBrowseFile_Click);
            // 
            // chkMaintainFolders
            // 
            this.chkMaintainFolders.AutoSize = true;
            this.chkMaintainFolders.Location = new System.Drawing.Point(114, 137);
            this.chkMaintainFolders.Name = "chkMaintainFolders";
            this.chkMaintainFolders.Size = new System.Drawing.Size(15, 14);
            this.chkMaintainFolders.TabIndex = 9;
            this.chkMaintainFolders.UseVisualStyleBackColor = true;
            // 
            // lblMaintainFoldersTip
            // 
            this.lblMaintainFoldersTip.AutoSize = true;
            this.lblMaintainFoldersTip.Location = new System.Drawing.Point(135, 137);
            this.lblMaintainFoldersTip.Name = "lblMaintainFoldersTip";
            this.lblMaintainFoldersTip.Size = new System.Drawing.Size(604, 13);
            this.lblMaintainFoldersTip.TabIndex = 10;
            this.lblMaintainFoldersTip.Text = "(Files contained in folders below the root directory of the rule, will be installed to identically named folders on the target machine)";
            // 
            // gbInstallOptions
            // 
            this.gbInstallOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbInstallOptions.Controls.Add(this.lblMaintainFolders);
            this.gbInstallOptions.Controls.Add(this.lblDownloadGroup);
            this.gbInstallOptions.Controls.Add(this.label1);
            this.gbInstallOptions.Controls.Add(this.cmbFileGroup);
            this.gbInstallOptions.Controls.Add(this.lblMaintainFoldersTip);
            this.gbInstallOptions.Controls.Add(this.chkMaintainFolders);
            this.gbInstallOptions.Controls.Add(this.rbDataFiles);
            this.gbInstallOptions.Controls.Add(this.txtInstallPrefix);
            this.gbInstallOptions.Controls.Add(this.rbAppFiles);
            this.gbInstallOptions.Controls.Add(this.txtInstallTo);
            this.gbInstallOptions.Controls.Add(this.lblInstallPath);
            this.gbInstallOptions.Location = new System.Drawing.Point(3, 222);
            this.gbInstallOptions.Name = "gbInstallOptions";
            this.gbInstallOptions.Size = new System.Drawing.Size(801, 162);
            this.gbInstallOptions.TabIndex = 1;
            this.gbInstallOptions.TabStop = false;
            this.gbInstallOptions.Text = "Installation Options (for files included by this rule)";
            // 
            // lblMaintainFolders
            // 
            this.lblMaintainFolders.AutoSize = true;
            this.lblMaintainFolders.Location = new System.Drawing.Point(3, 137);
            this.lblMaintainFolders.Name = "lblMaintainFolders";
            this.lblMaintainFolders.Size = new System.Drawing.Size(84, 13);
            this.lblMaintainFolders.TabIndex = 8;
            this.lblMaintainFolders.Text = "Maintain Folders";
            // 
            // lblDownloadGroup
            // 
            this.lblDownloadGroup.AutoSize = true;
            this.lblDownloadGroup.Location = new System.Drawing.Point(3, 111);
            this.lblDownloadGroup.Name = "lblDownloadGroup";
            this.lblDownloadGroup.Size = new System.Drawing.Size(87, 13);
            this.lblDownloadGroup.TabIndex = 6;
            this.lblDownloadGroup.Text = "Download Group";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(204, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Root Install Directory (Application or Data)";
            // 
            // cmbFileGroup
            // 
            this.cmbFileGroup.FormattingEnabled = true;
            this.cmbFileGroup.Location = new System.Drawing.Point(114, 108);
            this.cmbFileGroup.MaxLength = 50;
            this.cmbFileGroup.Name = "cmbFileGroup";
            this.cmbFileGroup.Size = new System.Drawing.Size(247, 21);
            this.cmbFileGroup.TabIndex = 7;
            // 
            // rbDataFiles
            // 
            this.rbDataFiles.AutoSize = true;
            this.rbDataFiles.Location = new System.Drawing.Point(31, 60);
            this.rbDataFiles.Name = "rbDataFiles";
            this.rbDataFiles.Size = new System.Drawing.Size(427, 17);
            this.rbDataFiles.TabIndex = 2;
            this.rbDataFiles.TabStop = true;
            this.rbDataFiles.Text = "Install file(s) under the special \"Data Directory\" folder used by Click Once applications";
            this.rbDataFiles.UseVisualStyleBackColor = true;
            this.rbDataFiles.CheckedChanged += new System.EventHandler(this.rbDataFiles_CheckedChanged);
            // 
            // txtInstallPrefix
            // 
            this.txtInstallPrefix.Enabled = false;
            this.txtInstallPrefix.Location = new System.Drawing.Point(114, 82);
            this.txtInstallPrefix.MaxLength = 100;
            this.txtInstallPrefix.Name = "txtInstallPrefix";
            this.txtInstallPrefix.Size = new System.Drawing.Size(66, 20);
            this.txtInstallPrefix.TabIndex = 4;
            // 
            // rbAppFiles
            // 
            this.rbAppFiles.AutoSize = true;
            this.rbAppFiles.Location = new System.Drawing.Point(31, 37);
            this.rbAppFiles.Name = "rbAppFiles";
            this.rbAppFiles.Size = new System.Drawing.Size(243, 17);
            this.rbAppFiles.TabIndex = 1;
            this.rbAppFiles.TabStop = true;
            this.rbAppFiles.Text = "Install files under the main application directory";
            this.rbAppFiles.UseVisualStyleBackColor = true;
            this.rbAppFiles.CheckedChanged += new System.EventHandler(this.rbAppFiles_CheckedChanged);
            // 
            // txtInstallTo
            // 
            this.txtInstallTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtInstallTo.Location = new System.Drawing.Point(181, 82);
            this.txtInstallTo.MaxLength = 500;
            this.txtInstallTo.Name = "txtInstallTo";
            this.txtInstallTo.Size = new System.Drawing.Size(570, 20);
            this.txtInstallTo.TabIndex = 5;
            // 
            // lblInstallPath
            // 
            this.lblInstallPath.AutoSize = true;
            this.lblInstallPath.Location = new System.Drawing.Point(3, 85);
            this.lblInstallPath.Name = "lblInstallPath";
            this.lblInstallPath.Size = new System.Drawing.Size(79, 13);
            this.lblInstallPath.TabIndex = 3;
            this.lblInstallPath.Text = "Install Directory";
            // 
            // FileInclusionRuleEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbInstallOptions);
            this.Controls.Add(this.gbFiles);
            this.Name = "FileInclusionRuleEditor";
            this.Size = new System.Drawing.Size(807, 388);
            this.gbFiles.ResumeLayout(false);
            this.gbFiles.PerformLayout();
            this.gbInstallOptions.ResumeLayout(false);
            this.gbInstallOptions.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
