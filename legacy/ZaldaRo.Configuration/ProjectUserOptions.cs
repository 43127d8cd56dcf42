/*
 * Keeps two per-user values, the last output directory and the last deployment page, as a settings
 * node stored in a ProjectUserOptions element. ProjectUserOptionsFile registers it as that file's
 * only node.
 */
using System.Xml;
using BrisaLin.Core;
using ZaldaRo.Libraries.Core;


namespace ZaldaRo.Configuration
{
    public class ProjectUserOptions : SettingsNode
    {
        public const string NODE_NAME = "ProjectUserOptions";

        private const string LAST_OUTPUT_DIR_ATTRIBUTE = "LastOutputDirectory";
        private const string LAST_DEPLOY_PAGE_ATTRIBUTE = "LastDeploymentPage";

        private string _lastOutputDirectory = "";
        private string _lastDeploymentPage = "";

        public ProjectUserOptions(SettingsFile file) : base(file) {}

        public override string NodeName
        {
            get { return NODE_NAME; }
        }

        public string LastOutputDirectory
        {
            get { return _lastOutputDirectory; }
            set { _lastOutputDirectory = value; }
        }

        public string LastDeploymentPage
        {
            get { return _lastDeploymentPage; }
            set { _lastDeploymentPage = value; }
        }

    #region SettingsNode Members

        /// <summary>
        /// Both values are read as plain strings with string.Empty as the third argument, the same
        /// as the field initialisers.
        /// </summary>
        public override void Load(System.Xml.XmlElement settingsNode)
        {
            _lastOutputDirectory = LoadString(settingsNode, LAST_OUTPUT_DIR_ATTRIBUTE, string.Empty);
            _lastDeploymentPage = LoadString(settingsNode, LAST_DEPLOY_PAGE_ATTRIBUTE, string.Empty);
        }

        public override void Save(System.Xml.XmlElement settingsNode)
        {
            SaveString(settingsNode, LAST_OUTPUT_DIR_ATTRIBUTE, _lastOutputDirectory);
            SaveString(settingsNode, LAST_DEPLOY_PAGE_ATTRIBUTE, _lastDeploymentPage);
        }

        /// <summary>
        /// Adds nothing to errors, so these options never report a validation problem.
        /// </summary>
        public override void Validate(ValidationErrorCollection errors)
        {
        }
    #endregion
    }
}
