/*
 * Edits a file inclusion ruleset in three parts. The Special Files group binds the entry point,
 * icon and config paths, and the duplicate-exclusion checkbox, through the UiMapper maps. The
 * upper list shows the rules in ruleset order. The lower list shows the files that ProjectResolver
 * resolves from those rules. Add, edit, remove and move each change the list returned by Rules,
 * call ObjectEdited, then rebuild both lists through RefreshLists, reselecting the affected rule.
 * Rules is read from UiMapper.Object, so a FileInclusionRuleset must be loaded before any handler
 * runs; the ObjectLoaded handler performs the first fill of both lists.
 */
using System;
using System.Windows.Forms;
using ZaldaRo.Presentation.Forms;
using System.Collections.Generic;
using ZaldaRo.Configuration;
using ZaldaRo.ManifestBuilder;
using System.IO;
using ZaldaRo.Core;
using System.Collections.Specialized;

namespace ZaldaRo.Presentation
{
    public partial class FileInclusionRulesetEditor : ProjectNodeEditor
    {

        /// <summary>
        /// The designer controls are created first because InitialiseImages and the ObjectLoaded
        /// handler reach btnUp, btnDown and both list views through their fields.
        /// </summary>
        public FileInclusionRulesetEditor()
        {
            InitializeComponent();
            InitialiseMapper();
            InitialiseImages();

            // Every object load rebuilds both lists from scratch, so they never show rules from a
            // previously loaded ruleset.
            UiMapper.ObjectLoaded += UiMapper_ObjectLoaded;
        }

        private void InitialiseImages()
        {
            // The icon store is initialised before the lookups. The up and down buttons have no
            // text, so these images are their only visible label.
            Icons.Initialise();
            btnUp.Image = Icons.GetImage(Icons.MOVE_UP);
            btnDown.Image = Icons.GetImage(Icons.MOVE_DOWN);
        }

        private void UiMapper_ObjectLoaded(object sender, EventArgs e)
        {
            // Passing null leaves no rule selected after a load.
            RefreshLists(null);
        }

        protected override string GetMapperName()
        {
            return "FileInclusionRulesetEditor";
        }

        public override string DisplayName
        {
            get { return "Application Files"; }
        }

        public override string Summary
        {
            get
            {
                return
"Specify which files should be deployed with your application.\n" +
"You must enter an entry point executable file. This is the file that will be run after ClickOnce deploys your application.\n" +
"Use File Inclusion Rules to create dynamic rules which control which files will be included each time you run a ZaldaRo build.";
            }
        }

        protected override void InitialiseMaps(ObjectUiMapCollection maps)
        {
            // Each map pairs a property name of the mapped object with a control. txtExeFile is
            // the only one of the three text boxes flagged Mandatory in the designer.
            maps.Add(new ObjectUiTextBoxMap("ConfigFilename", txtCfgFile));
            maps.Add(new ObjectUiTextBoxMap("IconFilename", txtIconFile));
            maps.Add(new ObjectUiTextBoxMap("ExeFilename", txtExeFile));
            // The same checkbox also drives RemoveDuplicatesChk_CheckedChanged, so toggling it
            // both updates the mapped value and re-resolves the file list.
            maps.Add(new ObjectUiCheckBoxMap("RemoveDuplicates", _removeDuplicatesChk));
        }

        #region Button Clicks

        private void btnAddFiles_Click(object sender, EventArgs e)
        {
            AddFileEntry();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            EditFileEntry();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            RemoveFileEntry();
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            MoveFileEntryDown();
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            MoveFileEntryUp();
        }


        #endregion

        private void MoveFileEntryDown()
        {
            // Only the first selected item is moved, even when several rows are selected.
            if (lvFileInclusions.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select an entry to move");
                return;
            }

            FileInclusionRule selectedRule = (FileInclusionRule)lvFileInclusions.SelectedItems[0].Tag;

            // Find the rule in the current ruleset:
            int index = Rules.IndexOf(selectedRule);

            // Move down the list if its not already at the bottom of the list:
            if (index < Rules.Count - 1)
            {
                // Example: Rules [A, B, C] with B at index 1 becomes [A, C] and then [A, C, B].
                // When the rule is already last, nothing changes and ObjectEdited is not called.
                Rules.RemoveAt(index);
                Rules.Insert(index + 1, selectedRule);

                RefreshLists(selectedRule);
                ObjectEdited();
            }
        }

        private void MoveFileEntryUp()
        {
            if (lvFileInclusions.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select an entry to move");
                return;
            }

            FileInclusionRule selectedRule = (FileInclusionRule)lvFileInclusions.SelectedItems[0].Tag;

            // Find the rule in the current ruleset:
            int index = Rules.IndexOf(selectedRule);

            // Move up the list if its not already at the top of the list:
            if (index > 0)
            {
                // Example: Rules [A, B, C] with C at index 2 becomes [A, B] and then [A, C, B]. At
                // index 0 the rule stays where it is and the object is not marked edited.
                Rules.RemoveAt(index);
                Rules.Insert(index - 1, selectedRule);

                RefreshLists(selectedRule);
                ObjectEdited();
            }
        }

        private List<FileInclusionRule> Rules
        {
            get
            {
                // The cast runs on every access, so the loaded object must be a
                // FileInclusionRuleset whenever any handler or refresh runs.
                return ((FileInclusionRuleset)UiMapper.Object).Rules;
            }
        }

        private FileInclusionRuleEditor GetFileEntryEditor(FileInclusionRule fileEntryToEdit)
        {
            // Gathers the distinct non-empty download groups in first-seen order so the rule
            // editor can offer them. Example: groups "", "Extras", "Extras", "Help" give
            // ["Extras", "Help"].
            StringCollection knownDownloadGroups = new StringCollection();

            foreach (FileInclusionRule rule in Rules)
            {
                if (!string.IsNullOrEmpty(rule.DownloadGroup) && !knownDownloadGroups.Contains(rule.DownloadGroup))
                {
                    knownDownloadGroups.Add(rule.DownloadGroup);
                }
            }

            FileInclusionRuleEditor editor = new FileInclusionRuleEditor(knownDownloadGroups);
            // The editor receives the rule instance itself, and the current project is assigned
            // after the object is loaded.
            editor.LoadObject(fileEntryToEdit);
            editor.CurrentProject = CurrentProject;

            return editor;
        }

        private void AddFileEntry()
        {
            // Get New Object:
            FileInclusionRuleset ruleset = (FileInclusionRuleset)UiMapper.Object;

            // The new rule is added to Rules only when the dialog returns OK. On cancel it is
            // discarded and the ruleset is unchanged.
            FileInclusionRule rule = ruleset.GetNewRule();

            UiMapperForm form = new UiMapperForm(GetFileEntryEditor(rule), "Add new Inclusion Rule");

            if (form.ShowDialog(this) == DialogResult.OK)
            {
                Rules.Add(rule);
                ObjectEdited();
                RefreshLists(rule);
            }
        }

        private void EditFileEntry()
        {
            if (lvFileInclusions.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select an entry to edit");
                return;
            }

            FileInclusionRule selectedRule = (FileInclusionRule)lvFileInclusions.SelectedItems[0].Tag;

            UiMapperForm form = new UiMapperForm(GetFileEntryEditor(selectedRule), "Edit Inclusion Rule");

            // Both OK and a reported change are required. Pressing OK without edits neither marks
            // the project edited nor refreshes the lists.
            if (form.ShowDialog() == DialogResult.OK && form.ObjectEdited)
            {
                ObjectEdited();
                RefreshLists(selectedRule);
            }
        }

        private void RemoveFileEntry()
        {
            if (lvFileInclusions.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select an entry to remove");
                return;
            }

            // Starts at the last item index as an upper bound, then lowers it to the smallest
            // selected index.
            int selectedIndex = lvFileInclusions.Items.Count - 1;

            // Get the lowest index from the selected items:
            foreach (int index in lvFileInclusions.SelectedIndices)
            {
                selectedIndex = Math.Min(index, selectedIndex);
            }

            // Every selected row is removed. Each row's Tag holds the rule object placed there by
            // RefreshRuleList.
            foreach (ListViewItem item in lvFileInclusions.SelectedItems)
            {
                FileInclusionRule rule = (FileInclusionRule)item.Tag;
                Rules.Remove(rule);
            }

            ObjectEdited();

            // Which file entry should we highlight after the delete:
            FileInclusionRule selectedRule = null;

            if (Rules.Count > 0)
            {
                // Example: five rules with rows 1 and 3 selected leave three rules, and min(1, 2)
                // = 1 selects the rule that followed the first removed one. If the last rows are
                // removed, the new last rule is chosen; if no rules remain, nothing is selected.
                int indexToSelectAfterDelete = Math.Min(selectedIndex, Rules.Count - 1);
                selectedRule = Rules[indexToSelectAfterDelete];
            }

            RefreshLists(selectedRule);
        }

        private void RefreshLists(FileInclusionRule selectedRule)
        {
            // The rule list is rebuilt first, then the resolved files are recomputed from the same
            // Rules.
            RefreshRuleList(selectedRule);
            RefreshResolvedFileList();
        }

        public void RefreshResolvedFileList()
        {
            // EndUpdate in the finally block resumes drawing even if rule resolution throws.
            lvDeployedFiles.BeginUpdate();

            try
            {
                lvDeployedFiles.Items.Clear();

                // return a sorted list of ResolvedFileReference resolved by the current rules:
                IList<ResolvedFileReference> references = ProjectResolver.ResolveRules(Rules, _removeDuplicatesChk.Checked, CurrentProject);

                foreach (ResolvedFileReference reference in references)
                {
                    // Files without a download group are labelled as required.
                    string downGrp = Constants.ProjectFileEditor.REQUIRED_FILE;
                    if (!string.IsNullOrEmpty(reference.DownloadGroup))
                    {
                        downGrp = reference.DownloadGroup;
                    }

                    string installTo = "";
                    switch (reference.FileType)
                    {
                        case FileType.App:
                            installTo = Constants.ProjectFileEditor.APP_DIR;
                            break;
                        case FileType.Data:
                            installTo = Constants.ProjectFileEditor.DATA_DIR;
                            break;
                    }

                    // Example: a Data file with InstallDirectory "images" shows DATA_DIR followed
                    // by "\images". A file type other than App or Data leaves the prefix empty.
                    if (!string.IsNullOrEmpty(reference.InstallDirectory))
                    {
                        installTo += @"\" + reference.InstallDirectory;
                    }

                    ListViewItem item = new ListViewItem(reference.RuleName);
                    // The Directory and File columns come from splitting the resolved path into
                    // its folder and file name parts.
                    item.SubItems.Add(Path.GetDirectoryName(reference.File));
                    item.SubItems.Add(Path.GetFileName(reference.File));
                    item.SubItems.Add(installTo);
                    item.SubItems.Add(downGrp);

                    lvDeployedFiles.Items.Add(item);
                }
            }
            finally
            {
                lvDeployedFiles.EndUpdate();
            }
        }

        private void RefreshRuleList(FileInclusionRule selected)
        {
            lvFileInclusions.BeginUpdate();

            try
            {
                lvFileInclusions.Items.Clear();

                foreach (FileInclusionRule rule in Rules)
                {
                    string fileOrDir = "";

                    // A rule shows either its file or its directory depending on IncludeMode. Any
                    // other mode leaves the column blank.
                    switch (rule.IncludeMode)
                    {
                        case FileIncludeMode.File:
                            fileOrDir = rule.File;
                            break;
                        case FileIncludeMode.Directory:
                            fileOrDir = rule.Directory;
                            break;
                    }

                    string fileType = "";
                    string installTo = "";

                    switch (rule.FileType)
                    {
                        case FileType.App:
                            fileType = Constants.ProjectFileEditor.APP_DIR;
                            break;
                        case FileType.Data:
                            fileType = Constants.ProjectFileEditor.DATA_DIR;
                            break;
                    }

                    // Produces the same install-to text as the resolved list: the type folder,
                    // followed by a backslash and the subfolder when one is set.
                    if (!string.IsNullOrEmpty(rule.InstallDirectory))
                    {
                        installTo = fileType + @"\" + rule.InstallDirectory;
                    }
                    else
                    {
                        installTo = fileType;
                    }

                    string group = Constants.ProjectFileEditor.REQUIRED_FILE;

                    if (!string.IsNullOrEmpty(rule.DownloadGroup))
                    {
                        group = rule.DownloadGroup;
                    }

                    ListViewItem item = new ListViewItem(rule.RuleName);
                    item.SubItems.Add(fileOrDir);
                    item.SubItems.Add(installTo);
                    item.SubItems.Add(group);
                    // Tag links the row back to its rule. Move, edit and remove rely on it to find
                    // the rule.
                    item.Tag = rule;

                    // Selection matches by reference, so the rule passed in must be the same
                    // instance that is held in Rules.
                    if (selected == rule)
                    {
                        item.Selected = true;
                        item.Focused = true;
                    }

                    lvFileInclusions.Items.Add(item);

                    // EnsureVisible is called after Add because item.Index is only valid once the
                    // item belongs to the list.
                    if (item.Selected)
                        lvFileInclusions.EnsureVisible(item.Index);
                }
            }
            finally
            {
                lvFileInclusions.EndUpdate();
            }
        }
        
        #region ListView

        private void lvFileInclusions_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            EditFileEntry();
        }

        private void lvFileInclusions_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes every selected rule, and Return edits the first one. Handled keeps
            // the key from being processed further.
            if (e.KeyCode == Keys.Delete)
            {
                RemoveFileEntry();
                e.Handled = true;
                return;
            }

            if (e.KeyCode == Keys.Return)
            {
                EditFileEntry();
                e.Handled = true;
                return;
            }
        }
        #endregion

        #region Special Files Events

        private void btnBrowseExeFile_Click(object sender, EventArgs e)
        {
            // The entry point is the only one of the three special files that the form marks as
            // mandatory.
            MacroBrowseButtonHelper.BrowseForInputFile(txtExeFile, "Executable Files (*.exe)|*.exe", "Select the entry point of the application", this, CurrentProject);
            // The macro step runs on whatever text the box holds after browsing, including when
            // the dialog was cancelled.
            InsertDbgMacro(txtExeFile);
        }

        private void btnBrowseIconFile_Click(object sender, EventArgs e)
        {
            MacroBrowseButtonHelper.BrowseForInputFile(txtIconFile, "Icon Files (*.ico)|*.ico", "Select the main icon for the application", this, CurrentProject);
            InsertDbgMacro(txtIconFile);
        }

        private void btnBrowseCfgFile_Click(object sender, EventArgs e)
        {
            MacroBrowseButtonHelper.BrowseForInputFile(txtCfgFile, "Config Files (*.config)|*.config", "Select the main config file for the application", this, CurrentProject);
            InsertDbgMacro(txtCfgFile);
        }

        /// <summary>
        /// Inserts the dbg macro if file selection is from within the solution.
        /// </summary>
        /// <param name="textbox">The textbox.</param>
        private void InsertDbgMacro(TextBox textbox)
        {
            // The text is rewritten only when the AutoInsertDbgMacro preference is on. Otherwise
            // the browsed path is left as it is.
            if (Preferences.Values.AutoInsertDbgMacro)
            {
                textbox.Text = MacroManager.InsertDbgMacro(textbox.Text);
            }
        }
        #endregion

        private void RemoveDuplicatesChk_CheckedChanged(object sender, EventArgs e)
        {
            // Only the resolved list is rebuilt, because the rules themselves do not change when
            // duplicates are excluded or included.
            RefreshResolvedFileList();
        }
    }
}
