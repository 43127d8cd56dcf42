/*
 * Edits application preferences by binding a start-up combo box and six check boxes to named
 * preference values through an ObjectUiMapper. The constructor order matters: the controls are
 * built first, then the combo gets its items, and only then does the mapper load the current
 * values. OK validates, writes the values back, saves the preferences and closes. Cancel closes
 * without calling the mapper's Save.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ZaldaRo.Core;
using ZaldaRo.Presentation;
using ZaldaRo.Presentation.Controls;
using ZaldaRo.Presentation.Forms;

namespace ZaldaRo.ProjectEditor
{
    public class DlgPreferences : Form
    {
        /// <summary>
        /// This field is set in InitialiseMapper during construction, so btnOK_Click can rely on it
        /// being non-null.
        /// </summary>
        private ObjectUiMapper _mapper;
        private System.ComponentModel.IContainer components = null;
        private Button btnCancel;
        private Button btnOK;
        private TabControl tcPreferences;
        private TabPage tpGeneral;
        private Label lblStartUp;
        private ComboBox _startupProject;
        private TabPage tpBuild;
        private CheckBox chkOverwriteOnBuild;
        private CheckBox chkShowPublishPage;
        private CheckBox chkDebugOrRelease;
        private CheckBox _showHelpChk;
        private CheckBox chkShowOutputDirectory;
        private GroupHeader _postBuildHeader;
        private GroupHeader _buildHeader;
        private CheckBox _createMissingOutputDirs;

        public DlgPreferences()
        {
            InitializeComponent();
            InitialiseCombos();
            InitialiseMapper();
        }

        private void InitialiseMapper()
        {
            _mapper = new ObjectUiMapper("Preferences");
            // Each map pairs a preference name with the control that edits it.
            _mapper.Maps.Add(new ObjectUiComboBoxMap("StartUpAction", _startupProject));
            _mapper.Maps.Add(new ObjectUiCheckBoxMap("AutoInsertDbgMacro", chkDebugOrRelease));
            _mapper.Maps.Add(new ObjectUiCheckBoxMap("OverwriteManifests", chkOverwriteOnBuild));
            _mapper.Maps.Add(new ObjectUiCheckBoxMap("ShowPublishPage", chkShowPublishPage));
            _mapper.Maps.Add(new ObjectUiCheckBoxMap("ShowOutputDirectory", chkShowOutputDirectory));
            _mapper.Maps.Add(new ObjectUiCheckBoxMap("CreateMissingDirectories", _createMissingOutputDirs));
            _mapper.Maps.Add(new ObjectUiCheckBoxMap("ShowHelpPanel", _showHelpChk));

            _mapper.Load(Preferences.Values);
        }

        private void InitialiseCombos()
        {
            List<ComboBoxItem> startUps = new List<ComboBoxItem>();
            startUps.Add(new ComboBoxItem("Open a new project", StartUpAction.NewProject));
            startUps.Add(new ComboBoxItem("Open the most recent project", StartUpAction.LastProject));
            // DisplayMember and ValueMember refer to ComboBoxItem's Name and Value. The list shows
            // the text, and the selected value is the StartUpAction.
            _startupProject.DataSource = startUps;
            _startupProject.DisplayMember = "Name";
            _startupProject.ValueMember = "Value";
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // If validation fails, the dialog stays open and nothing is written back.
            if (_mapper.Validate())
            {
                _mapper.Save();
                // This runs after the mapper has written the controls back, so the saved
                // preferences include this dialog's edits.
                Preferences.Instance.Save();
                // This is set explicitly because btnOK has no designer DialogResult, unlike
                // btnCancel.
                this.DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void DlgPreferences_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set on the form, so F1 reaches this handler even when a child control
            // has focus.
            if (e.KeyCode == Keys.F1)
            {
                HelpManager.RequestHelp("preferences");
            }
        }

        private void DlgPreferences_Load(object sender, System.EventArgs e)
        {
            // Gives the start-up combo box the initial focus.
            _startupProject.Select();
        }

        /// <summary>
        ///  Override to dispose of required resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Designer code!

        /// <summary>
        ///  Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            btnCancel = new Button();
            btnOK = new Button();
            tcPreferences = new TabControl();
            tpGeneral = new TabPage();
            _showHelpChk = new CheckBox();
            chkDebugOrRelease = new CheckBox();
            _startupProject = new ComboBox();
            lblStartUp = new Label();
            tpBuild = new TabPage();
            chkShowOutputDirectory = new CheckBox();
            chkShowPublishPage = new CheckBox();
            chkOverwriteOnBuild = new CheckBox();
            _createMissingOutputDirs = new CheckBox();
            _buildHeader = new GroupHeader();
            _postBuildHeader = new GroupHeader();
            tcPreferences.SuspendLayout();
            tpGeneral.SuspendLayout();
            tpBuild.SuspendLayout();
            this.SuspendLayout();
            //
            // btnCancel
            //
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(327, 229);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            //
            // btnOK
            //
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.Location = new System.Drawing.Point(246, 229);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 1;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new System.EventHandler(btnOK_Click);
            //
            // tcPreferences
            //
            tcPreferences.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tcPreferences.Controls.Add(tpGeneral);
            tcPreferences.Controls.Add(tpBuild);
            tcPreferences.Location = new System.Drawing.Point(12, 12);
            tcPreferences.Name = "tcPreferences";
            tcPreferences.SelectedIndex = 0;
            tcPreferences.Size = new System.Drawing.Size(390, 211);
            tcPreferences.TabIndex = 0;
            //
            // tpGeneral
            //
            tpGeneral.Controls.Add(_showHelpChk);
            tpGeneral.Controls.Add(chkDebugOrRelease);
            tpGeneral.Controls.Add(_startupProject);
            tpGeneral.Controls.Add(lblStartUp);
            tpGeneral.Location = new System.Drawing.Point(4, 22);
            tpGeneral.Name = "tpGeneral";
            tpGeneral.Padding = new Padding(3);
            tpGeneral.Size = new System.Drawing.Size(382, 185);
            tpGeneral.TabIndex = 0;
            tpGeneral.Text = "General";
            tpGeneral.UseVisualStyleBackColor = true;
            //
            // _showHelpChk
            //
            _showHelpChk.AutoSize = true;
            _showHelpChk.Location = new System.Drawing.Point(9, 100);
            _showHelpChk.Name = "_showHelpChk";
            _showHelpChk.Size = new System.Drawing.Size(138, 17);
            _showHelpChk.TabIndex = 2;
            _showHelpChk.Text = "Show context help area";
            _showHelpChk.UseVisualStyleBackColor = true;
            //
            // chkDebugOrRelease
            //
            chkDebugOrRelease.Location = new System.Drawing.Point(9, 62);
            chkDebugOrRelease.Name = "chkDebugOrRelease";
            chkDebugOrRelease.Size = new System.Drawing.Size(367, 32);
            chkDebugOrRelease.TabIndex = 1;
            chkDebugOrRelease.Text = "Automatically replace \"Debug\" or \"Release\" in inclusion rules with the <DebugOrRelease> macro";
            chkDebugOrRelease.UseVisualStyleBackColor = true;
            //
            // _startupProject
            //
            _startupProject.DropDownStyle = ComboBoxStyle.DropDownList;
            _startupProject.FormattingEnabled = true;
            _startupProject.Location = new System.Drawing.Point(9, 29);
            _startupProject.Name = "_startupProject";
            _startupProject.Size = new System.Drawing.Size(367, 21);
            _startupProject.TabIndex = 0;
            //
            // lblStartUp
            //
            lblStartUp.AutoSize = true;
            lblStartUp.Location = new System.Drawing.Point(6, 13);
            lblStartUp.Name = "lblStartUp";
            lblStartUp.Size = new System.Drawing.Size(139, 13);
            lblStartUp.TabIndex = 0;
            lblStartUp.Text = "When the application starts:";
            //
            // tpBuild
            //
            tpBuild.Controls.Add(_postBuildHeader);
            tpBuild.Controls.Add(_buildHeader);
            tpBuild.Controls.Add(_createMissingOutputDirs);
            tpBuild.Controls.Add(chkShowOutputDirectory);
            tpBuild.Controls.Add(chkShowPublishPage);
            tpBuild.Controls.Add(chkOverwriteOnBuild);
            tpBuild.Location = new System.Drawing.Point(4, 22);
            tpBuild.Name = "tpBuild";
            tpBuild.Size = new System.Drawing.Size(382, 185);
            tpBuild.TabIndex = 1;
            tpBuild.Text = "Build Options";
            tpBuild.UseVisualStyleBackColor = true;
            //
            // chkShowOutputDirectory
            //
            chkShowOutputDirectory.AutoSize = true;
            chkShowOutputDirectory.Location = new System.Drawing.Point(13, 135);
            chkShowOutputDirectory.Name = "chkShowOutputDirectory";
            chkShowOutputDirectory.Size = new System.Drawing.Size(257, 17);
            chkShowOutputDirectory.TabIndex = 2;
            chkShowOutputDirectory.Text = "Open the output directory after a successful build";
            chkShowOutputDirectory.UseVisualStyleBackColor = true;
            //
            // chkShowPublishPage
            //
            chkShowPublishPage.AutoSize = true;
            chkShowPublishPage.Location = new System.Drawing.Point(13, 112);
            chkShowPublishPage.Name = "chkShowPublishPage";
            chkShowPublishPage.Size = new System.Drawing.Size(273, 17);
            chkShowPublishPage.TabIndex = 1;
            chkShowPublishPage.Text = "Display the deployment page after a successful build";
            chkShowPublishPage.UseVisualStyleBackColor = true;
            //
            // chkOverwriteOnBuild
            //
            chkOverwriteOnBuild.AutoSize = true;
            chkOverwriteOnBuild.Location = new System.Drawing.Point(13, 34);
            chkOverwriteOnBuild.Name = "chkOverwriteOnBuild";
            chkOverwriteOnBuild.Size = new System.Drawing.Size(239, 17);
            chkOverwriteOnBuild.TabIndex = 0;
            chkOverwriteOnBuild.Text = "Overwrite existing deployments when building";
            chkOverwriteOnBuild.UseVisualStyleBackColor = true;
            //
            // _createMissingOutputDirs
            //
            _createMissingOutputDirs.AutoSize = true;
            _createMissingOutputDirs.Location = new System.Drawing.Point(13, 57);
            _createMissingOutputDirs.Name = "_createMissingOutputDirs";
            _createMissingOutputDirs.Size = new System.Drawing.Size(222, 17);
            _createMissingOutputDirs.TabIndex = 3;
            _createMissingOutputDirs.Text = "Create output directories if they don't exist";
            _createMissingOutputDirs.UseVisualStyleBackColor = true;
            //
            // _buildHeader
            //
            _buildHeader.Location = new System.Drawing.Point(13, 7);
            _buildHeader.Name = "_buildHeader";
            _buildHeader.Size = new System.Drawing.Size(355, 28);
            _buildHeader.TabIndex = 4;
            _buildHeader.TabStop = false;
            _buildHeader.Text = "Build";
            //
            // _postBuildHeader
            //
            _postBuildHeader.Location = new System.Drawing.Point(14, 85);
            _postBuildHeader.Name = "_postBuildHeader";
            _postBuildHeader.Size = new System.Drawing.Size(355, 28);
            _postBuildHeader.TabIndex = 5;
            _postBuildHeader.TabStop = false;
            _postBuildHeader.Text = "Post Build";
            //
            // DlgPreferences
            //
            AcceptButton = btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(414, 264);
            ControlBox = false;
            this.Controls.Add(tcPreferences);
            this.Controls.Add(btnOK);
            this.Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            this.Name = "DlgPreferences";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            this.Text = "Preferences";
            Load += new System.EventHandler(DlgPreferences_Load);
            this.KeyDown += new KeyEventHandler(DlgPreferences_KeyDown);
            tcPreferences.ResumeLayout(false);
            tpGeneral.ResumeLayout(false);
            tpGeneral.PerformLayout();
            tpBuild.ResumeLayout(false);
            tpBuild.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Windows Designer code!
    }
}
