/*
 * Holds how the deployed application installs and what it trusts. This covers minimum OS and
 * framework versions, URL activation, shortcuts, manifest identity options, the trust level with
 * its trust XML, and a Start menu folder. It also owns two lists: prerequisite assemblies and file
 * associations. Load reads attributes from an XML element, derives current values from two
 * alternate attributes, then builds one child object per PrerequisiteAssembly and FileAssociation
 * element found. Save first copies TrustInfo into LastCustomTrust when the trust level is Custom,
 * then writes the attributes. It then appends one child element per list entry, each created from
 * the element's owner document.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ZaldaRo.Core;

namespace ZaldaRo.Configuration {
	public class InstallationSettings : SettingsNode {
		public const string NODE_NAME = "InstallationSettings";

		private const string OS_VERSION_ATTRIBUTE = "MinimumOSVersion";
		private const string OS_VERSION_URL_ATTRIBUTE = "MinimumOSVersionUrl";
		private const string OS_VERSION_CUSTOM_ATTRIBUTE = "MinimumOSVersionCustom";
		private const string DOT_NET_VERSION_ATTRIBUTE = "MinimumDotNetFramework";
		private const string INSTALL_APP_ATTRIBUTE = "InstallApp";
		private const string ALLOW_URL_ACTIVATION_ATTRIBUTE = "AllowUrlActivation";
		private const string BLOCK_URL_ACTIVATION_ATTRIBUTE = "BlockUrlActivation";
		private const string RETAIN_REG_FREE_COM_INFO_ATTRIBUTE = "RetainRegFreeComInfo";
		private const string USE_APP_NAME_AS_MANIFEST_ID_ATTRIBUTE = "UseAppNameAsManifestId";
		private const string CREATE_DESKTOP_SHORTCUT_ATTRIBUTE = "CreateDesktopShortcut";
		private const string TRUST_URL_PARAMS_ATTRIBUTE = "TrustUrlParams";

		/// <summary>
		/// These three flags have no initialiser, so a new node holds false for each.
		/// </summary>
		private bool _trustUrlParams;

		private const string EXCLUDE_DEPLOYMENT_URL_ATTRIBUTE = "ExcludeDeploymentUrl";

		/// <summary>
		/// Load uses a fallback of true here, so an element without ExcludeDeploymentUrl loads it
		/// as true even though a new node holds false.
		/// </summary>
		private bool _excludeDeploymentUrl;

		private const string REMOVE_DOT_APP_FROM_IDENTITY_ATTRIBUTE = "RemoveDotAppFromIdentity";

		private bool _removeDotAppFromIdentity;

		private const string TRUST_LEVEL_ATTRIBUTE = "TrustLevel";
		/// <summary>
		/// Load reads CustomTrust only to build TrustInfo, and Save never writes it.
		/// </summary>
		private const string CUSTOM_TRUST_ATTRIBUTE = "CustomTrust";
		private const string TRUST_INFO_ATTRIBUTE = "TrustInfo";
		private const string LAST_CUSTOM_TRUST_ATTRIBUTE = "LastCustomTrust";

		private const string START_MENU_FOLDER_ATTRIBUTE = "StartMenuFolder";

		private string _minimumOSVersion = "";
		private string _minimumOSVersionUrl = "";
		private WildCardVersion _minimumOSVersionCustom = new WildCardVersion(0, 0, 0, 0);
		/// <summary>
		/// The framework default comes from FrameworkVersions, and Load passes the same value as
		/// its fallback. New nodes and loaded nodes without the attribute therefore agree.
		/// </summary>
		private string _minimumDotNetFramework = FrameworkVersions.DefaultFrameworkVersion;
		private bool _installApp = true;
		private bool _blockUrlActivation = true;
		/// <summary>
		/// RetainRegFreeComInfo and UseAppNameAsManifestId start true here, but Load falls back to
		/// false for both. A node loaded from an element lacking these attributes therefore differs
		/// from a newly built one.
		/// </summary>
		private bool _retainRegFreeComInfo = true;
		private bool _useAppNameAsManifestId = true;
		private bool _createDesktopShortcut = true;
		/// <summary>
		/// A new node starts at Full Trust. Load reads TrustLevel with no fallback, and Save
		/// compares it to "Custom" exactly, including case.
		/// </summary>
		private string _trustLevel = "Full Trust";
		private string _trustInfo = "";
		private string _lastCustomTrust = "";
		private string _startMenuFolder = "";
		/// <summary>
		/// Both lists are readonly and returned directly by their properties. Callers therefore add
		/// and remove entries on the same instances that Save walks.
		/// </summary>
		private readonly List<PrerequisiteAssembly> _prerequisites = new List<PrerequisiteAssembly>();
		private readonly List<FileAssociation> _fileAssociations = new List<FileAssociation>();

		public InstallationSettings(SettingsFile file) : base(file) { }

		public override string NodeName {
			get { return NODE_NAME; }
		}

		public string MinimumOSVersion {
			get { return _minimumOSVersion; }
			set { _minimumOSVersion = value; }
		}

		public string MinimumOSVersionUrl {
			get { return _minimumOSVersionUrl; }
			set { _minimumOSVersionUrl = value; }
		}

		public WildCardVersion MinimumOSVersionCustom {
			get { return _minimumOSVersionCustom; }
			set { _minimumOSVersionCustom = value; }
		}

		public string MinimumDotNetFramework {
			get { return _minimumDotNetFramework; }
			set { _minimumDotNetFramework = value; }
		}

		public bool InstallApplication {
			get { return _installApp; }
			set { _installApp = value; }
		}

		public bool BlockUrlActivation {
			get { return _blockUrlActivation; }
			set { _blockUrlActivation = value; }
		}

		public bool RetainRegFreeComInfo {
			get { return _retainRegFreeComInfo; }
			set { _retainRegFreeComInfo = value; }
		}

		public bool UseAppNameAsManifestId {
			get { return _useAppNameAsManifestId; }
			set { _useAppNameAsManifestId = value; }
		}

		public bool CreateDesktopShortcut {
			get { return _createDesktopShortcut; }
			set { _createDesktopShortcut = value; }
		}

		public bool TrustUrlParams {
			get { return _trustUrlParams; }
			set { _trustUrlParams = value; }
		}

		public bool ExcludeDeploymentUrl {
			get { return _excludeDeploymentUrl; }
			set { _excludeDeploymentUrl = value; }
		}

		public bool RemoveDotAppFromIdentity {
			get { return _removeDotAppFromIdentity; }
			set { _removeDotAppFromIdentity = value; }
		}

		public string TrustLevel {
			get { return _trustLevel; }
			set { _trustLevel = value; }
		}

		public string TrustInfo {
			get { return _trustInfo; }
			set { _trustInfo = value; }
		}

		/// <summary>
		/// Has no setter. Only Load and Save change it, and Save copies TrustInfo into it whenever
		/// TrustLevel is Custom.
		/// </summary>
		public string LastCustomTrust {
			get { return _lastCustomTrust; }
		}

		public string StartMenuFolder {
			get { return _startMenuFolder; }
			set { _startMenuFolder = value; }
		}

		public List<PrerequisiteAssembly> Prerequisites {
			get { return _prerequisites; }
		}

		/// <summary>
		/// Builds an entry bound to this node's settings file but does not add it to Prerequisites.
		/// The caller must add it to the list for Save to write it.
		/// </summary>
		public PrerequisiteAssembly GetNewPrerequisite(string filename) {
			return new PrerequisiteAssembly(SettingsFile, filename);
		}

		public List<FileAssociation> FileAssociations {
			get { return _fileAssociations; }
		}

		/// <summary>
		/// As with GetNewPrerequisite, the new association is not added to FileAssociations, so it
		/// is written only once a caller adds it.
		/// </summary>
		public FileAssociation GetNewFileAssociation() {
			return new FileAssociation(SettingsFile);
		}

		/// <summary>
		/// Reads attributes first, then child elements. The two lists are appended to without being
		/// cleared, so calling Load on a node that already has entries keeps the old ones too.
		/// </summary>
		public override void Load(XmlElement settingsNode) {
			_startMenuFolder = LoadString(settingsNode, START_MENU_FOLDER_ATTRIBUTE);

			_minimumOSVersion = LoadString(settingsNode, OS_VERSION_ATTRIBUTE);
			_minimumOSVersionUrl = LoadString(settingsNode, OS_VERSION_URL_ATTRIBUTE);
			_minimumOSVersionCustom = new WildCardVersion(LoadString(settingsNode, OS_VERSION_CUSTOM_ATTRIBUTE));
			_minimumDotNetFramework = LoadString(settingsNode, DOT_NET_VERSION_ATTRIBUTE, FrameworkVersions.DefaultFrameworkVersion);
			_installApp = LoadBoolean(settingsNode, INSTALL_APP_ATTRIBUTE, true);
			// AllowUrlActivation is the inverse of BlockUrlActivation and is read only to pick
			// block's default. With AllowUrlActivation="false" and no BlockUrlActivation, block
			// becomes true. With neither attribute, allow defaults to true and block to false.
			var allowUrlActivation = LoadBoolean(settingsNode, ALLOW_URL_ACTIVATION_ATTRIBUTE, true);

			_blockUrlActivation = LoadBoolean(settingsNode, BLOCK_URL_ACTIVATION_ATTRIBUTE, !allowUrlActivation);
			_createDesktopShortcut = LoadBoolean(settingsNode, CREATE_DESKTOP_SHORTCUT_ATTRIBUTE, true);
			_trustUrlParams = LoadBoolean(settingsNode, TRUST_URL_PARAMS_ATTRIBUTE, false);

			_excludeDeploymentUrl = LoadBoolean(settingsNode, EXCLUDE_DEPLOYMENT_URL_ATTRIBUTE, true);

			_removeDotAppFromIdentity = LoadBoolean(settingsNode, REMOVE_DOT_APP_FROM_IDENTITY_ATTRIBUTE, false);
			_trustLevel = LoadString(settingsNode, TRUST_LEVEL_ATTRIBUTE);
			_retainRegFreeComInfo = LoadBoolean(settingsNode, RETAIN_REG_FREE_COM_INFO_ATTRIBUTE, false);
			_useAppNameAsManifestId = LoadBoolean(settingsNode, USE_APP_NAME_AS_MANIFEST_ID_ATTRIBUTE, false);
			_trustInfo = LoadString(settingsNode, TRUST_INFO_ATTRIBUTE);
			_lastCustomTrust = LoadString(settingsNode, LAST_CUSTOM_TRUST_ATTRIBUTE);

			// CustomTrust holds only the inner permission XML. It is used only when TrustInfo is
			// empty, by wrapping it in security and applicationRequestMinimum elements, each piece
			// on its own line.
			var oldTrustLoaded = LoadString(settingsNode, CUSTOM_TRUST_ATTRIBUTE);

			if (string.IsNullOrEmpty(_trustInfo) && !string.IsNullOrEmpty(oldTrustLoaded)) {
				_trustInfo = "<security>" + Environment.NewLine +
							 "  <applicationRequestMinimum>" + Environment.NewLine
							 + oldTrustLoaded + Environment.NewLine +
							 "  </applicationRequestMinimum>" + Environment.NewLine +
							 "</security>";
			}

			// GetElementsByTagName matches every descendant with this name, not just direct
			// children. Each match becomes a new entry loaded from that element.
			foreach (XmlElement prerequisiteNode in settingsNode.GetElementsByTagName("PrerequisiteAssembly")) {
				var prerequisite = new PrerequisiteAssembly(SettingsFile);
				prerequisite.Load(prerequisiteNode);
				_prerequisites.Add(prerequisite);
			}

			foreach (XmlElement fileAssocNode in settingsNode.GetElementsByTagName("FileAssociation")) {
				var fileAssoc = new FileAssociation(SettingsFile);
				fileAssoc.Load(fileAssocNode);
				_fileAssociations.Add(fileAssoc);
			}
		}

		public override void Save(XmlElement settingsNode) {
			// Runs before any attribute is written, so the LastCustomTrust saved in the file
			// matches the TrustInfo saved with it. Under any other trust level, the value from
			// Load or an earlier save is kept.
			if (_trustLevel == "Custom") {
				_lastCustomTrust = _trustInfo;
			}
			SaveString(settingsNode, START_MENU_FOLDER_ATTRIBUTE, _startMenuFolder);
			SaveValue(settingsNode, OS_VERSION_ATTRIBUTE, _minimumOSVersion);
			SaveValue(settingsNode, OS_VERSION_URL_ATTRIBUTE, _minimumOSVersionUrl);
			SaveValue(settingsNode, OS_VERSION_CUSTOM_ATTRIBUTE, _minimumOSVersionCustom.ToString());
			SaveValue(settingsNode, DOT_NET_VERSION_ATTRIBUTE, _minimumDotNetFramework);
			SaveValue(settingsNode, INSTALL_APP_ATTRIBUTE, _installApp);
			// Only BlockUrlActivation is written. AllowUrlActivation is not, so a saved file
			// carries the block flag alone, and on reload that flag takes precedence.
			SaveValue(settingsNode, BLOCK_URL_ACTIVATION_ATTRIBUTE, _blockUrlActivation);
			SaveValue(settingsNode, CREATE_DESKTOP_SHORTCUT_ATTRIBUTE, _createDesktopShortcut);
			SaveValue(settingsNode, TRUST_URL_PARAMS_ATTRIBUTE, _trustUrlParams);

			SaveValue(settingsNode, EXCLUDE_DEPLOYMENT_URL_ATTRIBUTE, _excludeDeploymentUrl);

			SaveValue(settingsNode, REMOVE_DOT_APP_FROM_IDENTITY_ATTRIBUTE, _removeDotAppFromIdentity);
			SaveValue(settingsNode, TRUST_LEVEL_ATTRIBUTE, _trustLevel);
			SaveValue(settingsNode, TRUST_INFO_ATTRIBUTE, _trustInfo);
			SaveValue(settingsNode, LAST_CUSTOM_TRUST_ATTRIBUTE, _lastCustomTrust);
			SaveValue(settingsNode, RETAIN_REG_FREE_COM_INFO_ATTRIBUTE, _retainRegFreeComInfo);
			SaveValue(settingsNode, USE_APP_NAME_AS_MANIFEST_ID_ATTRIBUTE, _useAppNameAsManifestId);

			// Children go after any existing children of settingsNode, one per entry, in list
			// order. Each entry fills its element through its own Save before the element is
			// attached.
			foreach (var prerequisite in _prerequisites) {
				var prereqNode = settingsNode.OwnerDocument.CreateElement("PrerequisiteAssembly");
				prerequisite.Save(prereqNode);
				settingsNode.AppendChild(prereqNode);
			}

			foreach (var fileAssoc in _fileAssociations) {
				var assocNode = settingsNode.OwnerDocument.CreateElement("FileAssociation");
				fileAssoc.Save(assocNode);
				settingsNode.AppendChild(assocNode);
			}
		}

		public override void Validate(ValidationErrorCollection errors) {
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
