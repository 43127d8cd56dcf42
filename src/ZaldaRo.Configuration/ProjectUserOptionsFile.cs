/*
 * Defines a user options settings file and its single node, which remembers the last output
 * directory and last deployment page. The file registers one ProjectUserOptions node in
 * InitialiseSettingNodes. It reads that node back through GetSettings using the node's NODE_NAME,
 * the same constant its NodeName returns. Both remembered values are plain strings saved as
 * attributes.
 */
using System.Xml;
using ZaldaRo.Core;

namespace ZaldaRo.Configuration
{
    /// <summary>
    /// User-specific options file whose root element is ZaldaRoProjectUserOptions, with a
    /// single ProjectUserOptions node.
    /// </summary>
    public class ProjectUserOptionsFile : SettingsFile
    {
        private const string ROOT_ELEMENT_NAME = "ZaldaRoProjectUserOptions";

        public ProjectUserOptionsFile(string filename)
            : base(filename) { }

        public ProjectUserOptionsFile()
            : base() { }

        protected override void InitialiseSettingNodes()
        {
            // The only node this file registers, so it is the one the ProjectUserOptions property
            // can return.
            AddSettingsNode(new ProjectUserOptions(this));
        }

        #region SettingsFile Members
        protected override string RootNodeName
        {
            get { return ROOT_ELEMENT_NAME; }
        }
        #endregion

        #region ProjectUserOptions
        public ProjectUserOptions ProjectUserOptions
        {
            // The cast throws InvalidCastException if a node of another type is found under this
            // name.
            get { return (ProjectUserOptions)GetSettings(ProjectUserOptions.NODE_NAME); }
        }
        #endregion
    }

    public class ProjectUserOptions : SettingsNode
    {
        public const string NODE_NAME = "ProjectUserOptions";

        public ProjectUserOptions(SettingsFile file)
            : base(file) { }

        #region SettingsNode Members
        public override string NodeName
        {
            get { return NODE_NAME; }
        }
        #endregion

        #region Last Output Directory
        private const string LAST_OUTPUT_DIR_ATTRIBUTE = "LastOutputDirectory";
        private string _lastOutputDirectory = "";

        public string LastOutputDirectory
        {
            get { return _lastOutputDirectory; }
            set { _lastOutputDirectory = value; }
        }
        #endregion

        #region Last Deployment Page
        private const string LAST_DEPLOY_PAGE_ATTRIBUTE = "LastDeploymentPage";
        private string _lastDeploymentPage = "";

        public string LastDeploymentPage
        {
            get { return _lastDeploymentPage; }
            set { _lastDeploymentPage = value; }
        }
        #endregion

        public override void Load(XmlElement settingsNode)
        {
            // Uses the overload with an explicit empty fallback, so a missing attribute leaves the
            // value empty.
            _lastOutputDirectory = LoadString(settingsNode, LAST_OUTPUT_DIR_ATTRIBUTE, string.Empty);
            _lastDeploymentPage = LoadString(settingsNode, LAST_DEPLOY_PAGE_ATTRIBUTE, string.Empty);
        }

        public override void Save(XmlElement settingsNode)
        {
            // Written as plain strings, not through SavePath, so the directory is stored exactly
            // as held in memory.
            SaveString(settingsNode, LAST_OUTPUT_DIR_ATTRIBUTE, _lastOutputDirectory);
            SaveString(settingsNode, LAST_DEPLOY_PAGE_ATTRIBUTE, _lastDeploymentPage);
        }

        public override void Validate(ValidationErrorCollection errors)
        {
        }
    }
}
