/*
 * Holds the application-level settings, namely names, support, error and deployment URLs, version
 * and manifest locations, as a settings node stored in one element. Every field has a plain
 * property, Load reads all twelve attributes back, and Save writes them. The three manifest
 * locations go through the path helpers and everything else goes through the string or value
 * helpers. The version is the one field not stored as-is: it is written through
 * WildCardVersion.ToString and rebuilt through the WildCardVersion string constructor.
 */
using System;
using System.Xml;
using BrisaLin.Core;
using ZaldaRo.Libraries.Core;

namespace ZaldaRo.Configuration
{
    public class GeneralInformation : SettingsNode
    {
        #region Constants

        /// <summary>
        /// Changing any of these strings changes which attribute Load looks for, so values in files
        /// written earlier are not found under the new name.
        /// </summary>
        private const string MANIFEST_OUTPUT_DIR_ATTRIBUTE = "ManifestOutputDirectory";
        private const string GENERATE_MANIFEST_NAMES_ATTRIBUTE = "GenerateManifestNames";
        private const string DEPLOYMENT_MANIFEST_FILE_ATTRIBUTE = "DeploymentManifestFile";
        private const string APPLICATION_MANIFEST_ATTRIBUTE = "ApplicationManifestFile";
        private const string DEP_MAN_TO_APP_MAN_PATH_ATTRIBUTE = "DepManToAppManPath";
        private const string COMPANY_NAME_ATTRIBUTE = "CompanyName";
        private const string APPLICATION_NAME_ATTRIBUTE = "ApplicationName";
        private const string SUPPORT_URL_ATTRIBUTE = "SupportUrl";
        private const string ERROR_URL_ATTRIBUTE = "ErrorUrl";
        private const string DEPLOYMENT_URL_ATTRIBUTE = "DeploymentUrl";
        private const string APPLICATION_VERSION_ATTRIBUTE = "ApplicationVersion";
        private const string AUTO_INCREMENT_VERSION_ATTRIBUTE = "AutoIncrementVersion";

        #endregion

        /// <summary>
        /// The stored element name is "GeneralSettings" rather than the class name, so code that
        /// finds this node by name must use this constant.
        /// </summary>
        public const string NODE_NAME = "GeneralSettings";

        private string _manifestOutputDirectory = "";
        private bool _generateManifestNames = true;
        private string _deploymentManifestFile = string.Empty;
        private string _applicationManifestFile = string.Empty;
        private string _depManToAppManPath = string.Empty;
        private string _companyName = string.Empty;
        private string _applicationName = string.Empty;
        private string _supportUrl = string.Empty;
        private string _errorUrl = string.Empty;
        private string _deploymentUrl = string.Empty;
        private WildCardVersion _applicationVersion = new WildCardVersion(1, 0, 0, 0);
        private bool _autoIncrementVersion = true;

    #region Constructor

        public  GeneralInformation(SettingsFile file) : base(file) { }

    #endregion

    #region Members

        public string ManifestOutputDirectory
        {
            get { return _manifestOutputDirectory; }
            set { _manifestOutputDirectory = value; }
        }

        public bool GenerateManifestNames
        {
            get { return _generateManifestNames; }
            set { _generateManifestNames = value; }
        }

        public string DeploymentManifestFile
        {
            get { return _deploymentManifestFile; }
            set { _deploymentManifestFile = value; }
        }

        public string ApplicationManifestFile
        {
            get { return _applicationManifestFile; }
            set { _applicationManifestFile = value; }
        }

        public string DepManToAppManPath
        {
            get { return _depManToAppManPath; }
            set { _depManToAppManPath = value; }
        }

        public string CompanyName
        {
            get { return _companyName; }
            set { _companyName = value; }
        }

        public string ApplicationName
        {
            get { return _applicationName; }
            set { _applicationName = value; }
        }

        public string SupportUrl
        {
            get { return _supportUrl; }
            set { _supportUrl = value; }
        }

        public string ErrorUrl
        {
            get { return _errorUrl; }
            set { _errorUrl = value; }
        }

        public string DeploymentUrl
        {
            get { return _deploymentUrl; }
            set { _deploymentUrl = value; }
        }

        /// <summary>
        /// Both the setter and Load replace the instance, so a reference taken from this property
        /// before Load does not see the loaded version.
        /// </summary>
        public WildCardVersion ApplicationVersion
        {
            get { return _applicationVersion; }
            set { _applicationVersion = value; }
        }

        public bool AutoIncrementVersion
        {
            get { return _autoIncrementVersion; }
            set { _autoIncrementVersion = value; }
        }

    #endregion

    #region SettingsNode Members

        public override string NodeName { get { return NODE_NAME; } }

        /// <summary>
        /// Only the booleans get a third argument, true, matching their initialisers.
        /// DepManToAppManPath is read with LoadString like the URLs, while the three manifest
        /// locations use LoadPath.
        /// </summary>
        public override void Load(XmlElement settingsNode)
        {
            _applicationName = LoadString(settingsNode, APPLICATION_NAME_ATTRIBUTE);
            _companyName = LoadString(settingsNode, COMPANY_NAME_ATTRIBUTE);
            _deploymentUrl = LoadString(settingsNode, DEPLOYMENT_URL_ATTRIBUTE);
            _supportUrl = LoadString(settingsNode, SUPPORT_URL_ATTRIBUTE);
            _errorUrl = LoadString(settingsNode, ERROR_URL_ATTRIBUTE);
            // The stored text goes straight to the WildCardVersion string constructor, so its
            // format must match what Save writes through ToString.
            _applicationVersion = new WildCardVersion(LoadString(settingsNode, APPLICATION_VERSION_ATTRIBUTE));
            _autoIncrementVersion = LoadBoolean(settingsNode, AUTO_INCREMENT_VERSION_ATTRIBUTE, true);
            _applicationManifestFile = LoadPath(settingsNode, APPLICATION_MANIFEST_ATTRIBUTE);
            _deploymentManifestFile = LoadPath(settingsNode, DEPLOYMENT_MANIFEST_FILE_ATTRIBUTE);
            _manifestOutputDirectory = LoadPath(settingsNode, MANIFEST_OUTPUT_DIR_ATTRIBUTE);
            _generateManifestNames = LoadBoolean(settingsNode, GENERATE_MANIFEST_NAMES_ATTRIBUTE, true);
            _depManToAppManPath = LoadString(settingsNode, DEP_MAN_TO_APP_MAN_PATH_ATTRIBUTE);
        }

        /// <summary>
        /// Writes the same twelve attribute names that Load reads, in a different order. The helper
        /// for each field matches its Load call, except the version, which is loaded as a string
        /// but written through SaveValue.
        /// </summary>
        public override void Save(XmlElement settingsNode)
        {
            SaveString(settingsNode, APPLICATION_NAME_ATTRIBUTE, _applicationName);
            SaveString(settingsNode, COMPANY_NAME_ATTRIBUTE, _companyName);
            SaveString(settingsNode, DEPLOYMENT_URL_ATTRIBUTE, _deploymentUrl);
            SaveString(settingsNode, SUPPORT_URL_ATTRIBUTE,_supportUrl);
            SaveString(settingsNode, ERROR_URL_ATTRIBUTE, _errorUrl);
            // ToString must produce text that the WildCardVersion string constructor accepts,
            // since Load rebuilds the value that way.
            SaveValue(settingsNode, APPLICATION_VERSION_ATTRIBUTE, _applicationVersion.ToString());
            SaveValue(settingsNode, AUTO_INCREMENT_VERSION_ATTRIBUTE, _autoIncrementVersion);
            SavePath(settingsNode, APPLICATION_MANIFEST_ATTRIBUTE, _applicationManifestFile);
            SavePath(settingsNode, DEPLOYMENT_MANIFEST_FILE_ATTRIBUTE, _deploymentManifestFile);
            SaveValue(settingsNode, GENERATE_MANIFEST_NAMES_ATTRIBUTE, _generateManifestNames);
            SavePath(settingsNode, MANIFEST_OUTPUT_DIR_ATTRIBUTE, _manifestOutputDirectory);
            SaveString(settingsNode, DEP_MAN_TO_APP_MAN_PATH_ATTRIBUTE, _depManToAppManPath);
        }

        public override void Validate(ValidationErrorCollection errors)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    #endregion
    }
}
