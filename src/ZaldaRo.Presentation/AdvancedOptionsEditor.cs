/*
 * Provides a WinForms page that binds installation settings to controls through a mapper and lets
 * the user manage a list of file associations. The constructor builds the controls, sets up the
 * mapper and subscribes to ObjectLoaded. On each load, the association list is rebuilt from the
 * settings object and the offline options panel is enabled to match the install checkbox. Add,
 * edit and remove work on the FileAssociations list of the InstallationSettings held by
 * UiMapper.Object. Each change calls ObjectEdited and then redraws the ListView from that list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZaldaRo.Configuration;
using ZaldaRo.Presentation.Controls;
using ZaldaRo.Presentation.Forms;

namespace ZaldaRo.Presentation {
    public class AdvancedOptionsEditor : ProjectNodeEditor {

        /// <summary>
        /// InitializeComponent runs first so that the control fields handed to the maps in
        /// InitialiseMaps already exist when the mapper is set up.
        /// </summary>
        public AdvancedOptionsEditor() : base() {

            InitializeComponent();

            InitialiseMapper();

            ObjectLoaded += AdvancedOptionsEditor_ObjectLoaded;
            
        }

        /// <summary>
        /// The install checkbox and the association list both depend on the object just loaded, so
        /// the list is rebuilt with nothing selected and the panel's enabled state is synced again.
        /// </summary>
        void AdvancedOptionsEditor_ObjectLoaded(object sender, EventArgs e) {
            RefreshFileAssociations(null);
            RefreshEnabled();
        }

        override protected string GetMapperName() {
            return "AdvancedOptionsEditor";
        }

        public override string DisplayName {
            get {
                return "Advanced";
            }
        }

        public override string Summary {
            get {
                return "This page contains additional options which control the way your ClickOnce application will behave.\n"
                + "You can also use this page to enter up to 8 file associations. File associations are used to associate "
                + "file types with your application on the end users system.";
            }
        }

        /// <summary>
        /// Registers nine maps, one text box and eight checkboxes, each pairing a property name
        /// string with a control.
        /// </summary>
        override protected void InitialiseMaps(ObjectUiMapCollection maps) {
            
            maps.Add(new ObjectUiTextBoxMap("StartMenuFolder", _startMenuFolderTextBox));

            maps.Add(new ObjectUiCheckBoxMap("InstallApplication", chkInstall));
            maps.Add(new ObjectUiCheckBoxMap("BlockUrlActivation", chkBlockUrl));
            maps.Add(new ObjectUiCheckBoxMap("TrustUrlParams", chkTrustUrl));

            maps.Add(new ObjectUiCheckBoxMap("ExcludeDeploymentUrl", _chkExcludeDeploymentUrl));
			maps.Add(new ObjectUiCheckBoxMap("CreateDesktopShortcut", _createDesktopShortcutChkBox));
            maps.Add(new ObjectUiCheckBoxMap("RetainRegFreeComInfo", _chkRetainRegFreeComInfo));
            maps.Add(new ObjectUiCheckBoxMap("UseAppNameAsManifestId", _chkUseAppNameAsManifestId));
            maps.Add(new ObjectUiCheckBoxMap("RemoveDotAppFromIdentity", _chkRemoveDotAppFromIdentity));
        }

        /// <summary>
        /// Clears and refills the ListView. Sub-items follow the column order: extension,
        /// description, icon file, prog id. Tag keeps the association object so that edit and
        /// remove can get it back. Selection is by reference, so passing null leaves nothing
        /// selected.
        /// </summary>
        private void RefreshFileAssociations(FileAssociation selected) {
            // EndUpdate sits in finally so that redrawing resumes even if reading an association
            // throws.
            _fileAssociationsList.BeginUpdate();
            try {
                _fileAssociationsList.Items.Clear();
                foreach (FileAssociation assoc in FileAssociations) {
                    ListViewItem item = _fileAssociationsList.Items.Add(assoc.FileExtension);
                    item.SubItems.Add(assoc.Description);
                    item.SubItems.Add(assoc.IconFileName);
                    item.SubItems.Add(assoc.ProgId);
                    item.Tag = assoc;
                    item.Selected = (selected == assoc);
                }
            } finally {
                _fileAssociationsList.EndUpdate();
            }
        }

        /// <summary>
        /// Add and Remove in this class act directly on the list this property returns, cast from
        /// the mapper's current object.
        /// </summary>
        private List<FileAssociation> FileAssociations {
            get {
                return ((InstallationSettings)UiMapper.Object).FileAssociations;
            }
        }

        private void AddFileAssocBtn_Click(object sender, EventArgs e) {
            // With 8 entries already present, only a message is shown and no dialog opens; at 7
            // the add still proceeds.
            if (FileAssociations.Count >= 8) {
                StdMessageBox.ShowInformation("ClickOnce allows only 8 file associations per application");
                } else {
                    AddFileAssociation();
                }
        }

        private void EditFileAssocBtn_Click(object sender, EventArgs e) {
            EditFileAssociation();
        }

        private void RemoveFileAssocBtn_Click(object sender, EventArgs e) {
            RemoveFileAssociation();
        }

        private void FileAssociationsList_MouseDoubleClick(object sender, MouseEventArgs e) {
            EditFileAssociation();
        }

        private void FileAssociationsList_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Delete) {
                RemoveFileAssociation();
                e.Handled = true;
                } else if (e.KeyCode == Keys.Return) {
                    EditFileAssociation();
                    e.Handled = true;
                }
        }

        /// <summary>
        /// The settings object creates the new association, but it joins the list only when the
        /// dialog returns OK, so a cancel discards it. After a successful add the new entry is
        /// shown selected.
        /// </summary>
        private void AddFileAssociation() {
            InstallationSettings settings = (InstallationSettings)UiMapper.Object;
            FileAssociation newFileAssoc = settings.GetNewFileAssociation();
            Forms.UiMapperForm form = new UiMapperForm(GetFileAssociationEditor(newFileAssoc), "Add new File Association");
            if (form.ShowDialog(this) == DialogResult.OK) {
                FileAssociations.Add(newFileAssoc);
                ObjectEdited();
                RefreshFileAssociations(newFileAssoc);
            }
            form.Dispose();
        }

        /// <summary>
        /// Only the first selected item is edited. The list is refreshed and the object marked
        /// edited only when the dialog returns OK and the form also reports that something changed.
        /// </summary>
        private void EditFileAssociation() {
            if (_fileAssociationsList.SelectedItems.Count == 0) {
                MessageBox.Show("Please select a file association to edit");
                } else {
                    FileAssociation toEdit = (FileAssociation)_fileAssociationsList.SelectedItems[0].Tag;
                    UiMapperForm form = new UiMapperForm(GetFileAssociationEditor(toEdit), "Edit File Association");
                    if (form.ShowDialog() == DialogResult.OK && form.ObjectEdited) {
                        ObjectEdited();
                        RefreshFileAssociations(toEdit);
                    }
                    form.Dispose();
                }
        }

        /// <summary>
        /// Removes the first selected association without asking for confirmation, then rebuilds
        /// the list with no selection.
        /// </summary>
        private void RemoveFileAssociation() {
            if (_fileAssociationsList.SelectedItems.Count == 0) {
                MessageBox.Show("Please select a file association to remove");
                } else {
                    FileAssociation toRemove = (FileAssociation)_fileAssociationsList.SelectedItems[0].Tag;
                    FileAssociations.Remove(toRemove);
                    ObjectEdited();
                    RefreshFileAssociations(null);
                }
        }

        /// <summary>
        /// Gathers the extensions and prog ids of every other association, leaving out the one
        /// being edited by reference, and gives them to the editor. For example, with .abc/P1 and
        /// .def/P2 and the second being edited, the arrays are [".abc"] and ["P1"]. A new
        /// association is not yet in the list, so all existing entries are included.
        /// </summary>
        private FileAssociationEditor GetFileAssociationEditor(FileAssociation fileAssocToEdit) {

            List<string> extensions = new List<string>();
            List<string> ids = new List<string>();

            foreach (FileAssociation assoc in FileAssociations) {
                if (fileAssocToEdit != assoc) {
                    extensions.Add(assoc.FileExtension);
                    ids.Add(assoc.ProgId);
                }
            }

            FileAssociationEditor editor = new FileAssociationEditor(
                extensions.ToArray(),
                ids.ToArray()
            );

            editor.LoadObject(fileAssocToEdit);
            editor.CurrentProject = CurrentProject;

            return editor;
        }

        /// <summary>
        /// Disabling the panel also disables every control inside it, including the start menu
        /// folder, shortcut, URL blocking and file association controls.
        /// </summary>
        private void RefreshEnabled() {
            _offlineAppOptionsPanel.Enabled = chkInstall.Checked;
        }

        /// <summary>
        /// Keeps the panel in step whenever the user toggles the install checkbox.
        /// </summary>
        private void chkInstall_CheckedChanged(object sender, EventArgs e) {
            RefreshEnabled();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // components is only disposed when it was created; it starts as null.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.chkTrustUrl = new System.Windows.Forms.CheckBox();
            this.chkInstall = new System.Windows.Forms.CheckBox();
            this._installationOptionsGrpHdr = new ZaldaRo.Presentation.GroupHeader();
            this._offlineAppOptionsPanel = new System.Windows.Forms.Panel();
            this.groupHeader1 = new ZaldaRo.Presentation.GroupHeader();
            this._startMenuFolderTextBox = new ZaldaRo.Presentation.MacroTextBox();
            this._startMenuFolderLbl = new System.Windows.Forms.Label();
            this._fileAssociationsList = new System.Windows.Forms.ListView();
            this.colExtension = new System.Windows.Forms.ColumnHeader();
            this.colDescription = new System.Windows.Forms.ColumnHeader();
            this.colIconFile = new System.Windows.Forms.ColumnHeader();
            this.colProgId = new System.Windows.Forms.ColumnHeader();
            this._editFileAssocBtn = new System.Windows.Forms.Button();
            this._removeFileAssocBtn = new System.Windows.Forms.Button();
            this._addFileAssocBtn = new System.Windows.Forms.Button();
            this._fileAssociationsGrpHdr = new ZaldaRo.Presentation.GroupHeader();
            this._createDesktopShortcutChkBox = new System.Windows.Forms.CheckBox();
            this.chkBlockUrl = new System.Windows.Forms.CheckBox();
            this._chkExcludeDeploymentUrl = new System.Windows.Forms.CheckBox();
            this._chkRetainRegFreeComInfo = new System.Windows.Forms.CheckBox();
            this._chkUseAppNameAsManifestId = new System.Windows.Forms.CheckBox();
            this._manifestOptionsGrpHdr = new ZaldaRo.Presentation.GroupHeader();
            this._chkRemoveDotAppFromIdentity = new System.Windows.Forms.CheckBox();
            this._offlineAppOptionsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkTrustUrl
            // 
            this.chkTrustUrl.AutoSize = true;
            this.chkTrustUrl.Location = new System.Drawing.Point(6, 29);
            this.chkTrustUrl.Name = "chkTrustUrl";
            this.chkTrustUrl.Size = new System.Drawing.Size(261, 17);
            this.chkTrustUrl.TabIndex = 1;
            this.chkTrustUrl.Text = "Allow URL parameters to be passed to application";
            this.chkTrustUrl.UseVisualStyleBackColor = true;
            // 
            // chkInstall
            // 
            this.chkInstall.AutoSize = true;
            this.chkInstall.Location = new System.Drawing.Point(6, 52);
            this.chkInstall.Name = "chkInstall";
            this.chkInstall.Size = new System.Drawing.Size(411, 17);
            this.chkInstall.TabIndex = 2;
            this.chkInstall.Text = "Make application available to users offline and online (launchable from start me" +
    "nu)";
            this.chkInstall.UseVisualStyleBackColor = true;
            this.chkInstall.CheckedChanged += new System.EventHandler(this.chkInstall_CheckedChanged);
            // 
            // _installationOptionsGrpHdr
            // 
            this._installationOptionsGrpHdr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._installationOptionsGrpHdr.Location = new System.Drawing.Point(0, 0);
            this._installationOptionsGrpHdr.Name = "_installationOptionsGrpHdr";
            this._installationOptionsGrpHdr.Size = new System.Drawing.Size(574, 28);
            this._installationOptionsGrpHdr.TabIndex = 0;
            this._installationOptionsGrpHdr.TabStop = false;
            this._installationOptionsGrpHdr.Text = "Installation Options";
            // 
            // _offlineAppOptionsPanel
            // 
            this._offlineAppOptionsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._offlineAppOptionsPanel.Controls.Add(this.groupHeader1);
            this._offlineAppOptionsPanel.Controls.Add(this._startMenuFolderTextBox);
            this._offlineAppOptionsPanel.Controls.Add(this._startMenuFolderLbl);
            this._offlineAppOptionsPanel.Controls.Add(this._fileAssociationsList);
            this._offlineAppOptionsPanel.Controls.Add(this._editFileAssocBtn);
            this._offlineAppOptionsPanel.Controls.Add(this._removeFileAssocBtn);
            this._offlineAppOptionsPanel.Controls.Add(this._addFileAssocBtn);
            this._offlineAppOptionsPanel.Controls.Add(this._fileAssociationsGrpHdr);
            this._offlineAppOptionsPanel.Controls.Add(this._createDesktopShortcutChkBox);
            this._offlineAppOptionsPanel.Controls.Add(this.chkBlockUrl);
            this._offlineAppOptionsPanel.Location = new System.Drawing.Point(0, 205);
            this._offlineAppOptionsPanel.MinimumSize = new System.Drawing.Size(573, 286);
            this._offlineAppOptionsPanel.Name = "_offlineAppOptionsPanel";
            this._offlineAppOptionsPanel.Size = new System.Drawing.Size(573, 355);
            this._offlineAppOptionsPanel.TabIndex = 3;
            // 
            // groupHeader1
            // 
            this.groupHeader1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupHeader1.Location = new System.Drawing.Point(0, 4);
            this.groupHeader1.Name = "groupHeader1";
            this.groupHeader1.Size = new System.Drawing.Size(574, 28);
            this.groupHeader1.TabIndex = 0;
            this.groupHeader1.TabStop = false;
            this.groupHeader1.Text = "Offline Application Options";
            // 
            // _startMenuFolderTextBox
            // 
            this._startMenuFolderTextBox.Location = new System.Drawing.Point(7, 48);
            this._startMenuFolderTextBox.Mandatory = false;
            this._startMenuFolderTextBox.MaxLength = 200;
            this._startMenuFolderTextBox.Name = "_startMenuFolderTextBox";
            this._startMenuFolderTextBox.Size = new System.Drawing.Size(219, 20);
            this._startMenuFolderTextBox.TabIndex = 2;
            this._startMenuFolderTextBox.UserDefinedMacrosOnly = false;
            // 
            // _startMenuFolderLbl
            // 
            this._startMenuFolderLbl.AutoSize = true;
            this._startMenuFolderLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._startMenuFolderLbl.Location = new System.Drawing.Point(4, 32);
            this._startMenuFolderLbl.Name = "_startMenuFolderLbl";
            this._startMenuFolderLbl.Size = new System.Drawing.Size(91, 13);
            this._startMenuFolderLbl.TabIndex = 1;
            this._startMenuFolderLbl.Text = "Start Menu Folder";
            // 
            // _fileAssociationsList
            // 
            this._fileAssociationsList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._fileAssociationsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colExtension,
            this.colDescription,
            this.colIconFile,
            this.colProgId});
            this._fileAssociationsList.FullRowSelect = true;
            this._fileAssociationsList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this._fileAssociationsList.HideSelection = false;
            this._fileAssociationsList.LabelWrap = false;
            this._fileAssociationsList.Location = new System.Drawing.Point(7, 167);
            this._fileAssociationsList.MinimumSize = new System.Drawing.Size(553, 68);
            this._fileAssociationsList.Name = "_fileAssociationsList";
            this._fileAssociationsList.ShowGroups = false;
            this._fileAssociationsList.Size = new System.Drawing.Size(553, 141);
            this._fileAssociationsList.TabIndex = 6;
            this._fileAssociationsList.UseCompatibleStateImageBehavior = false;
            this._fileAssociationsList.View = System.Windows.Forms.View.Details;
            this._fileAssociationsList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FileAssociationsList_KeyDown);
            this._fileAssociationsList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.FileAssociationsList_MouseDoubleClick);
            // 
            // colExtension
            // 
            this.colExtension.Text = "Extension";
            this.colExtension.Width = 80;
            // 
            // colDescription
            // 
            this.colDescription.Text = "Description";
            this.colDescription.Width = 180;
            // 
            // colIconFile
            // 
            this.colIconFile.Text = "Icon File";
            this.colIconFile.Width = 180;
            // 
            // colProgId
            // 
            this.colProgId.Text = "Unique Prog Id";
            this.colProgId.Width = 100;
            // 
            // _editFileAssocBtn
            // 
            this._editFileAssocBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._editFileAssocBtn.Location = new System.Drawing.Point(69, 314);
            this._editFileAssocBtn.Name = "_editFileAssocBtn";
            this._editFileAssocBtn.Size = new System.Drawing.Size(56, 23);
            this._editFileAssocBtn.TabIndex = 8;
            this._editFileAssocBtn.Text = "Edit...";
            this._editFileAssocBtn.UseVisualStyleBackColor = true;
            this._editFileAssocBtn.Click += new System.EventHandler(this.EditFileAssocBtn_Click);
            // 
            // _removeFileAssocBtn
            // 
            this._removeFileAssocBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._removeFileAssocBtn.Location = new System.Drawing.Point(131, 314);
            this._removeFileAssocBtn.Name = "_removeFileAssocBtn";
            this._removeFileAssocBtn.Size = new System.Drawing.Size(56, 23);
            this._removeFileAssocBtn.TabIndex = 9;
            this._removeFileAssocBtn.Text = "Remove";
            this._removeFileAssocBtn.UseVisualStyleBackColor = true;
            this._removeFileAssocBtn.Click += new System.EventHandler(this.RemoveFileAssocBtn_Click);
            // 
            // _addFileAssocBtn
            // 
            this._addFileAssocBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._addFileAssocBtn.Location = new System.Drawing.Point(7, 314);
            this._addFileAssocBtn.Name = "_addFileAssocBtn";
            this._addFileAssocBtn.Size = new System.Drawing.Size(56, 23);
            this._addFileAssocBtn.TabIndex = 7;
            this._addFileAssocBtn.Text = "Add...";
            this._addFileAssocBtn.UseVisualStyleBackColor = true;
            this._addFileAssocBtn.Click += new System.EventHandler(this.AddFileAssocBtn_Click);
            // 
            // _fileAssociationsGrpHdr
            // 
            this._fileAssociationsGrpHdr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._fileAssociationsGrpHdr.Location = new System.Drawing.Point(1, 133);
            this._fileAssociationsGrpHdr.Name = "_fileAssociationsGrpHdr";
            this._fileAssociationsGrpHdr.Size = new System.Drawing.Size(574, 28);
            this._fileAssociationsGrpHdr.TabIndex = 5;
            this._fileAssociationsGrpHdr.TabStop = false;
            this._fileAssociationsGrpHdr.Text = "File Associations";
            // 
            // _createDesktopShortcutChkBox
            // 
            this._createDesktopShortcutChkBox.AutoSize = true;
            this._createDesktopShortcutChkBox.Location = new System.Drawing.Point(7, 75);
            this._createDesktopShortcutChkBox.Name = "_createDesktopShortcutChkBox";
            this._createDesktopShortcutChkBox.Size = new System.Drawing.Size(139, 17);
            this._createDesktopShortcutChkBox.TabIndex = 3;
            this._createDesktopShortcutChkBox.Text = "Create desktop shortcut";
            this._createDesktopShortcutChkBox.UseVisualStyleBackColor = true;
            // 
            // chkBlockUrl
            // 
            this.chkBlockUrl.AutoSize = true;
            this.chkBlockUrl.Location = new System.Drawing.Point(7, 98);
            this.chkBlockUrl.Name = "chkBlockUrl";
            this.chkBlockUrl.Size = new System.Drawing.Size(257, 17);
            this.chkBlockUrl.TabIndex = 4;
            this.chkBlockUrl.Text = "Block application from being activated via a URL";
            this.chkBlockUrl.UseVisualStyleBackColor = true;
            // 
            // _chkExcludeDeploymentUrl
            // 
            this._chkExcludeDeploymentUrl.AutoSize = true;
            this._chkExcludeDeploymentUrl.Location = new System.Drawing.Point(6, 75);
            this._chkExcludeDeploymentUrl.Name = "_chkExcludeDeploymentUrl";
            this._chkExcludeDeploymentUrl.Size = new System.Drawing.Size(488, 17);
            this._chkExcludeDeploymentUrl.TabIndex = 4;
            this._chkExcludeDeploymentUrl.Text = "Allow application to be installed from multiple URLs. (Installtion Path will be e" +
    "xcluded from manifest)";
            this._chkExcludeDeploymentUrl.UseVisualStyleBackColor = true;
            // 
            // _chkRetainRegFreeComInfo
            // 
            this._chkRetainRegFreeComInfo.AutoSize = true;
            this._chkRetainRegFreeComInfo.Location = new System.Drawing.Point(6, 131);
            this._chkRetainRegFreeComInfo.Name = "_chkRetainRegFreeComInfo";
            this._chkRetainRegFreeComInfo.Size = new System.Drawing.Size(311, 17);
            this._chkRetainRegFreeComInfo.TabIndex = 5;
            this._chkRetainRegFreeComInfo.Text = "Retain registration-free COM details from existing manifest file";
            this._chkRetainRegFreeComInfo.UseVisualStyleBackColor = true;
            // 
            // _chkUseAppNameAsManifestId
            // 
            this._chkUseAppNameAsManifestId.AutoSize = true;
            this._chkUseAppNameAsManifestId.Location = new System.Drawing.Point(6, 154);
            this._chkUseAppNameAsManifestId.Name = "_chkUseAppNameAsManifestId";
            this._chkUseAppNameAsManifestId.Size = new System.Drawing.Size(278, 17);
            this._chkUseAppNameAsManifestId.TabIndex = 6;
            this._chkUseAppNameAsManifestId.Text = "Use the Application Name as the .manifest file identity";
            this._chkUseAppNameAsManifestId.UseVisualStyleBackColor = true;
            // 
            // _manifestOptionsGrpHdr
            // 
            this._manifestOptionsGrpHdr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._manifestOptionsGrpHdr.Location = new System.Drawing.Point(0, 103);
            this._manifestOptionsGrpHdr.Name = "_manifestOptionsGrpHdr";
            this._manifestOptionsGrpHdr.Size = new System.Drawing.Size(574, 28);
            this._manifestOptionsGrpHdr.TabIndex = 7;
            this._manifestOptionsGrpHdr.TabStop = false;
            this._manifestOptionsGrpHdr.Text = "Manifest Options";
            // 
            // _chkRemoveDotAppFromIdentity
            // 
            this._chkRemoveDotAppFromIdentity.AutoSize = true;
            this._chkRemoveDotAppFromIdentity.Location = new System.Drawing.Point(6, 177);
            this._chkRemoveDotAppFromIdentity.Name = "_chkRemoveDotAppFromIdentity";
            this._chkRemoveDotAppFromIdentity.Size = new System.Drawing.Size(512, 17);
            this._chkRemoveDotAppFromIdentity.TabIndex = 8;
            this._chkRemoveDotAppFromIdentity.Text = "Remove \".application\" from assembly identity name in the deployment manifest (Onl" +
    "y for legacy support)";
            this._chkRemoveDotAppFromIdentity.UseVisualStyleBackColor = true;
            // 
            // AdvancedOptionsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._chkRemoveDotAppFromIdentity);
            this.Controls.Add(this._manifestOptionsGrpHdr);
            this.Controls.Add(this._chkUseAppNameAsManifestId);
            this.Controls.Add(this._chkRetainRegFreeComInfo);
            this.Controls.Add(this._chkExcludeDeploymentUrl);
            this.Controls.Add(this._offlineAppOptionsPanel);
            this.Controls.Add(this.chkInstall);
            this.Controls.Add(this._installationOptionsGrpHdr);
            this.Controls.Add(this.chkTrustUrl);
            this.Name = "AdvancedOptionsEditor";
            this.Size = new System.Drawing.Size(573, 560);
            this._offlineAppOptionsPanel.ResumeLayout(false);
            this._offlineAppOptionsPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox chkTrustUrl;
        /// <summary>
        /// Its checked state decides whether the offline options panel can be used.
        /// </summary>
        private System.Windows.Forms.CheckBox chkInstall;
        private GroupHeader _installationOptionsGrpHdr;
        /// <summary>
        /// Holds every option that only applies when the application is installed for offline use.
        /// </summary>
        private System.Windows.Forms.Panel _offlineAppOptionsPanel;
        private GroupHeader groupHeader1;
        private MacroTextBox _startMenuFolderTextBox;
        private System.Windows.Forms.Label _startMenuFolderLbl;
        /// <summary>
        /// Each item's Tag holds its FileAssociation, which edit and remove cast back from the
        /// first selected item.
        /// </summary>
        private System.Windows.Forms.ListView _fileAssociationsList;
        private System.Windows.Forms.ColumnHeader colExtension;
        private System.Windows.Forms.ColumnHeader colDescription;
        private System.Windows.Forms.ColumnHeader colIconFile;
        private System.Windows.Forms.ColumnHeader colProgId;
        private System.Windows.Forms.Button _editFileAssocBtn;
        private System.Windows.Forms.Button _removeFileAssocBtn;
        private System.Windows.Forms.Button _addFileAssocBtn;
        private GroupHeader _fileAssociationsGrpHdr;
        private System.Windows.Forms.CheckBox _createDesktopShortcutChkBox;
        private System.Windows.Forms.CheckBox chkBlockUrl;
        private System.Windows.Forms.CheckBox _chkExcludeDeploymentUrl;
        private System.Windows.Forms.CheckBox _chkRetainRegFreeComInfo;
        private System.Windows.Forms.CheckBox _chkUseAppNameAsManifestId;
        private GroupHeader _manifestOptionsGrpHdr;
        private System.Windows.Forms.CheckBox _chkRemoveDotAppFromIdentity;
    }
}
