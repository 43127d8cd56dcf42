/*
 * Holds a project's installation options and maps them to one XML element: minimum OS and .NET
 * versions, URL activation, shortcuts, trust settings and the start menu folder. It also holds two
 * child lists, prerequisite assemblies and file associations. Load reads every scalar attribute,
 * turns two older attributes, AllowUrlActivation and CustomTrust, into their current fields, and
 * then appends one child object per matching element. Save first records the trust info as the
 * last custom trust when the level is "Custom", then writes the scalars and one child element per
 * list entry. Child objects share this node's SettingsFile, whether they come from Load or from
 * the GetNew methods.
 */
using System.Collections.Generic;
using System.Xml;
using ZaldaRo.Libraries.Core;
using BrisaLin.Core;

namespace ZaldaRo.Configuration
{
    public class InstallationSettings : SettingsNode
    {
        public const string NODE_NAME = "InstallationSettings";

        private const string OS_VERSION_ATTRIBUTE = "MinimumOSVersion";
        private const string OS_VERSION_URL_ATTRIBUTE = "MinimumOSVersionUrl";
        private const string OS_VERSION_CUSTOM_ATTRIBUTE = "MinimumOSVersionCustom";
        private const string DOT_NET_VERSION_ATTRIBUTE = "MinimumDotNetFramework";
        private const string INSTALL_APP_ATTRIBUTE = "InstallApp";
        private const string ALLOW_URL_ACTIVATION_ATTRIBUTE = "AllowUrlActivation";
        private const string BLOCK_URL_ACTIVATION_ATTRIBUTE = "BlockUrlActivation";
        private const string RETAIN_REG_FREE_COM_INFO_ATTRIBUTE = "RetainRegFreeComInfo";
        private const string CREATE_DESKTOP_SHORTCUT_ATTRIBUTE = "CreateDesktopShortcut";
        private const string TRUST_URL_PARAMS_ATTRIBUTE = "TrustUrlParams";
        private const string EXCLUDE_DEPLOYMENT_URL_ATTRIBUTE = "ExcludeDeploymentUrl";
        private const string TRUST_LEVEL_ATTRIBUTE = "TrustLevel";
        private const string CUSTOM_TRUST_ATTRIBUTE = "CustomTrust";
        private const string TRUST_INFO_ATTRIBUTE = "TrustInfo";
        private const string LAST_CUSTOM_TRUST_ATTRIBUTE = "LastCustomTrust";
        private const string START_MENU_FOLDER_ATTRIBUTE = "StartMenuFolder";

        private bool _trustUrlParams, _excludeDeploymentUrl;

        private string
            _minimumOSVersion = "",
            _minimumOSVersionUrl = "";

        /// <summary>
        /// Held as a WildCardVersion: Load builds it from the attribute text and Save writes it
        /// back with ToString, so the two forms must round-trip.
        /// </summary>
        private WildCardVersion _minimumOSVersionCustom = new WildCardVersion(0, 0, 0, 0);
        private string _minimumDotNetFramework = FrameworkVersions.DefaultFrameworkVersion;

        private bool _installApp = true;
        private bool _blockUrlActivation = true;
        private bool _retainRegFreeComInfo = true;
        private bool _createDesktopShortcut = true;

        /// <summary>
        /// Save compares this by exact string, and only the value "Custom" copies the trust info
        /// into LastCustomTrust.
        /// </summary>
        private string _trustLevel = "Full Trust";
        private string _trustInfo = "";
        /// <summary>
        /// Has no public setter; it changes only when Load reads it or when Save copies _trustInfo
        /// into it.
        /// </summary>
        private string _lastCustomTrust = "";

        private string _startMenuFolder = "";

        /// <summary>
        /// The properties below return these lists themselves, so callers add or remove entries
        /// there, and Save writes whatever the lists hold.
        /// </summary>
        private readonly List<PrerequisiteAssembly> _prerequisites = new List<PrerequisiteAssembly>();
        private readonly List<FileAssociation> _fileAssociations = new List<FileAssociation>();

        public InstallationSettings(SettingsFile file)
            : base(file)
        {
        }

        public override string NodeName
        {
            get { return NODE_NAME; }
        }

        public string MinimumOSVersion
        {
            get { return _minimumOSVersion; }
            set { _minimumOSVersion = value; }
        }

        public string MinimumOSVersionUrl
        {
            get { return _minimumOSVersionUrl; }
            set { _minimumOSVersionUrl = value; }
        }

        public WildCardVersion MinimumOSVersionCustom
        {
            get { return _minimumOSVersionCustom; }
            set { _minimumOSVersionCustom = value; }
        }

        public string MinimumDotNetFramework
        {
            get { return _minimumDotNetFramework; }
            set { _minimumDotNetFramework = value; }
        }

        public bool InstallApplication
        {
            get { return _installApp; }
            set { _installApp = value; }
        }

        public bool BlockUrlActivation
        {
            get { return _blockUrlActivation; }
            set { _blockUrlActivation = value; }
        }

        public bool RetainRegFreeComInfo
        {
            get { return _retainRegFreeComInfo; }
            set { _retainRegFreeComInfo = value; }
        }

        public bool CreateDesktopShortcut
        {
            get { return _createDesktopShortcut; }
            set { _createDesktopShortcut = value; }
        }

        public bool TrustUrlParams
        {
            get { return _trustUrlParams; }
            set { _trustUrlParams = value; }
        }

        public bool ExcludeDeploymentUrl
        {
            get { return _excludeDeploymentUrl; }
            set { _excludeDeploymentUrl = value; }
        }

        public string TrustLevel
        {
            get { return _trustLevel; }
            set { _trustLevel = value; }
        }

        public string TrustInfo
        {
            get { return _trustInfo; }
            set { _trustInfo = value; }
        }

        public string LastCustomTrust
        {
            get { return _lastCustomTrust; }
        }

        public string StartMenuFolder
        {
            get { return _startMenuFolder; }
            set { _startMenuFolder = value; }
        }

        public List<PrerequisiteAssembly> Prerequisites
        {
            get { return _prerequisites; }
        }

        /// <summary>
        /// Creates an entry bound to this node's SettingsFile with its file name set, but does not
        /// add it to Prerequisites. The caller must add it for it to be saved.
        /// </summary>
        public PrerequisiteAssembly GetNewPrerequisite(string filename)
        {
            return new PrerequisiteAssembly(SettingsFile, filename);
        }

        public List<FileAssociation> FileAssociations
        {
            get { return _fileAssociations; }
        }

        /// <summary>
        /// Follows the same pattern as GetNewPrerequisite: the new association is not in
        /// FileAssociations until the caller adds it.
        /// </summary>
        public FileAssociation GetNewFileAssociation()
        {
            return new FileAssociation(SettingsFile);
        }

        public override void Load(XmlElement settingsNode)
        {
            _startMenuFolder = LoadString(settingsNode, START_MENU_FOLDER_ATTRIBUTE);

            _minimumOSVersion = LoadString(settingsNode, OS_VERSION_ATTRIBUTE);
            _minimumOSVersionUrl = LoadString(settingsNode, OS_VERSION_URL_ATTRIBUTE);
            _minimumOSVersionCustom = new WildCardVersion(LoadString(settingsNode, OS_VERSION_CUSTOM_ATTRIBUTE));
            _minimumDotNetFramework = LoadString(settingsNode, DOT_NET_VERSION_ATTRIBUTE, FrameworkVersions.DefaultFrameworkVersion);

            _installApp = LoadBoolean(settingsNode, INSTALL_APP_ATTRIBUTE, true);
            // AllowUrlActivation is read only to derive the last argument of the
            // BlockUrlActivation read, and Save never writes it. Example:
            // AllowUrlActivation="false" makes that argument true.
            bool allowUrlActivation = LoadBoolean(settingsNode, ALLOW_URL_ACTIVATION_ATTRIBUTE, true);
            _blockUrlActivation = LoadBoolean(settingsNode, BLOCK_URL_ACTIVATION_ATTRIBUTE, !allowUrlActivation);
            _createDesktopShortcut = LoadBoolean(settingsNode, CREATE_DESKTOP_SHORTCUT_ATTRIBUTE, true);
            _trustUrlParams = LoadBoolean(settingsNode, TRUST_URL_PARAMS_ATTRIBUTE, false);
            _excludeDeploymentUrl = LoadBoolean(settingsNode, EXCLUDE_DEPLOYMENT_URL_ATTRIBUTE, true);
            _trustLevel = LoadString(settingsNode, TRUST_LEVEL_ATTRIBUTE);
            _retainRegFreeComInfo = LoadBoolean(settingsNode, RETAIN_REG_FREE_COM_INFO_ATTRIBUTE, false);

            _trustInfo = LoadString(settingsNode, TRUST_INFO_ATTRIBUTE);
            _lastCustomTrust = LoadString(settingsNode, LAST_CUSTOM_TRUST_ATTRIBUTE);

            // CustomTrust is likewise only read and never saved; it is carried over into
            // _trustInfo just below.
            string oldCustomTrust = LoadString(settingsNode, CUSTOM_TRUST_ATTRIBUTE);
            // The condition comes down to "_trustInfo is null or empty and oldCustomTrust is not".
            // An existing TrustInfo always wins, and after the next Save the wrapped text is
            // stored as TrustInfo.
            if (!string.IsNullOrEmpty(_trustInfo) == false && !string.IsNullOrEmpty(oldCustomTrust))
            {
                // The old fragment is concatenated as it is between security and
                // applicationRequestMinimum tags, with Environment.NewLine between the parts.
                // Example: "<X/>" gives five lines: <security>, the two-space-indented
                // <applicationRequestMinimum>, <X/>, the indented closing tag and </security>.
                _trustInfo = "<security>" +
                             System.Environment.NewLine +
                             "  <applicationRequestMinimum>" + System.Environment.NewLine +
                             oldCustomTrust + System.Environment.NewLine +
                             "  </applicationRequestMinimum>" + System.Environment.NewLine +
                             "</security>";
            }


            // GetElementsByTagName matches descendants at any depth in document order, not only
            // direct children. Each match is appended to a list that Load does not clear, so Load
            // expects a node whose lists are still empty.
            foreach (XmlElement e in settingsNode.GetElementsByTagName(PrerequisiteAssembly.NODE_NAME))
            {
                var prereq = new PrerequisiteAssembly(SettingsFile);
                prereq.Load(e);
                _prerequisites.Add(prereq);
            }

            foreach (XmlElement e in settingsNode.GetElementsByTagName(FileAssociation.NODE_NAME))
            {
                var fa = new FileAssociation(SettingsFile);
                fa.Load(e);
                _fileAssociations.Add(fa);
            }
        }

        public override void Save(XmlElement settingsNode)
        {
            // This runs before any attribute is written, so the LastCustomTrust saved below
            // already holds the current trust info. Example: level "Custom" with TrustInfo T
            // writes LastCustomTrust=T, while any other level leaves the previously stored text in
            // place.
            if (_trustLevel == "Custom")
            {
                _lastCustomTrust = _trustInfo;
            }

            SaveString(settingsNode, START_MENU_FOLDER_ATTRIBUTE, _startMenuFolder);

            SaveValue(settingsNode, OS_VERSION_ATTRIBUTE, _minimumOSVersion);
            SaveValue(settingsNode, OS_VERSION_URL_ATTRIBUTE, _minimumOSVersionUrl);
            SaveValue(settingsNode, OS_VERSION_CUSTOM_ATTRIBUTE, _minimumOSVersionCustom.ToString());

            SaveValue(settingsNode, DOT_NET_VERSION_ATTRIBUTE, _minimumDotNetFramework);

            SaveValue(settingsNode, INSTALL_APP_ATTRIBUTE, _installApp);
            // Only BlockUrlActivation is written, so an AllowUrlActivation attribute from an older
            // file is gone after the next save.
            SaveValue(settingsNode, BLOCK_URL_ACTIVATION_ATTRIBUTE, _blockUrlActivation);
            SaveValue(settingsNode, CREATE_DESKTOP_SHORTCUT_ATTRIBUTE, _createDesktopShortcut);

            SaveValue(settingsNode, TRUST_URL_PARAMS_ATTRIBUTE, _trustUrlParams);
            SaveValue(settingsNode, EXCLUDE_DEPLOYMENT_URL_ATTRIBUTE, _excludeDeploymentUrl);
            SaveValue(settingsNode, TRUST_LEVEL_ATTRIBUTE, _trustLevel);

            SaveValue(settingsNode, TRUST_INFO_ATTRIBUTE, _trustInfo);
            SaveValue(settingsNode, LAST_CUSTOM_TRUST_ATTRIBUTE, _lastCustomTrust);

            SaveValue(settingsNode, RETAIN_REG_FREE_COM_INFO_ATTRIBUTE, _retainRegFreeComInfo);

            // save the child nodes
            foreach (var prereq in _prerequisites)
            {
                // Each entry gets a fresh element created by the owning document and saves its own
                // attributes into it. The element is then appended after any children settingsNode
                // already has.
                var prereqNode = settingsNode.OwnerDocument.CreateElement(PrerequisiteAssembly.NODE_NAME);
                prereq.Save(prereqNode);
                settingsNode.AppendChild(prereqNode);
            }

            // save the child nodes
            foreach (var fa in _fileAssociations)
            {
                var faNode = settingsNode.OwnerDocument.CreateElement(FileAssociation.NODE_NAME);
                fa.Save(faNode);
                settingsNode.AppendChild(faNode);
            }
        }

        public override void Validate(ValidationErrorCollection errors)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
    }
}
