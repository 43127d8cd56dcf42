using System;
using System.Windows.Forms;
using ZaldaRo.Configuration;

namespace ZaldaRo.Presentation
{
    /// <summary>
    /// The Project Editor's main control: a list of the project's pages on the left, the selected
    /// page beside it, and the help area for that page below while the ShowHelpPanel preference is
    /// on.
    /// </summary>
    public class ProjectEditor : UserControl
    {
        private ListBox _pagesList = new ListBox();
        private Panel _pagePanel = new Panel();
        private HelpArea _helpArea = new HelpArea();
        private FileInclusionRulesetEditor _fileEditor = new FileInclusionRulesetEditor();
        private MacroSetEditor _macroSetEditor = new MacroSetEditor();
        private ProjectNodeEditor[] _pages;

        /// <summary>
        /// Fires when any page changes its object.
        /// </summary>
        public event EventHandler ObjectChanged;

        public ProjectEditor()
        {
            _pages = new ProjectNodeEditor[]
            {
                new GeneralInformationEditor(), new OutputSettingsEditor(), _fileEditor, new TrustLevelsEditor(),
                new AdvancedOptionsEditor(), new UpdateSettingsEditor(), new BuildSettingsEditor(), _macroSetEditor
            };

            _pagePanel.Dock = DockStyle.Fill;
            _pagePanel.AutoScroll = true;
            foreach (ProjectNodeEditor page in _pages)
            {
                // The designed size is the least a page is shown at, so the panel scrolls when it is smaller.
                page.MinimumSize = page.Size;
                page.Dock = DockStyle.Fill;
                page.ObjectChanged += Page_ObjectChanged;
                _pagePanel.Controls.Add(page);
                _pagesList.Items.Add(page);
            }

            _pagesList.DisplayMember = "DisplayName";
            _pagesList.Dock = DockStyle.Left;
            _pagesList.Width = 150;
            _pagesList.IntegralHeight = false;
            _pagesList.SelectedIndexChanged += PagesList_SelectedIndexChanged;
            _helpArea.Dock = DockStyle.Bottom;
            _helpArea.HideClicked += HelpArea_HideClicked;
            Preferences.ValuesChanged += Preferences_ValuesChanged;

            // Docking goes from the last control added to the first, so the fill panel goes first.
            Controls.Add(_pagePanel);
            Controls.Add(_pagesList);
            Controls.Add(_helpArea);
            Size = new System.Drawing.Size(840, 520);

            _pagesList.SelectedIndex = 0;
            _helpArea.Visible = Preferences.Values.ShowHelpPanel;
        }

        public FileInclusionRulesetEditor FileEditor
        {
            get { return _fileEditor; }
        }

        public MacroSetEditor MacroSetEditor
        {
            get { return _macroSetEditor; }
        }

        private ProjectNodeEditor SelectedPage
        {
            get { return (ProjectNodeEditor)_pagesList.SelectedItem; }
        }

        /// <summary>
        /// Gets the help context of the page shown.
        /// </summary>
        public string CurrentHelpContext
        {
            get { return SelectedPage.Context; }
        }

        /// <summary>
        /// Loads every page from its node of the project. CurrentProject is set first because some
        /// pages resolve paths against it while loading.
        /// </summary>
        public void LoadProject(Project project)
        {
            object[] nodes =
            {
                project.GeneralInformation, project.GeneralInformation, project.FileInclusionRuleset, project.InstallationSettings,
                project.InstallationSettings, project.UpdateSettings, project.BuildSettings, project.MacroSet
            };

            for (int i = 0; i < _pages.Length; i++)
            {
                _pages[i].CurrentProject = project;
                _pages[i].LoadObject(nodes[i]);
            }
        }

        /// <summary>
        /// Writes every page back to the project loaded last.
        /// </summary>
        public void SaveProject()
        {
            foreach (ProjectNodeEditor page in _pages)
            {
                page.SaveObject();
            }
        }

        private void Page_ObjectChanged(object sender, EventArgs e)
        {
            if (ObjectChanged != null) ObjectChanged(this, e);
        }

        private void PagesList_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (ProjectNodeEditor page in _pages)
            {
                page.Visible = page == SelectedPage;
            }
            _pagePanel.AutoScrollMinSize = SelectedPage.MinimumSize;
            _helpArea.ActiveHelpControl = SelectedPage;
        }

        private void HelpArea_HideClicked(object sender, EventArgs e)
        {
            Preferences.Values.ShowHelpPanel = false;
            Preferences.Instance.Save();
        }

        private void Preferences_ValuesChanged(object sender, EventArgs e)
        {
            _helpArea.Visible = Preferences.Values.ShowHelpPanel;
        }
    }
}
