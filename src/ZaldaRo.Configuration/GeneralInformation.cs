/*
 * Keeps a project's general identity and manifest settings as one settings node. These cover the
 * application, product and company names, the support, error and deployment addresses, and the
 * application version with its auto-increment and auto-detect flags. They also cover where the
 * manifest files and their output directory are and whether manifest names are generated. Each
 * value pairs a private attribute-name constant with a field and a property. Load fills the fields
 * from attributes of an XML element, and Save writes them back under the same names. The version
 * is stored as text and rebuilt into a WildCardVersion on load.
 */
using System.Xml;
using System;
using ZaldaRo.Core;

namespace ZaldaRo.Configuration {
	public class GeneralInformation : SettingsNode {

		public GeneralInformation(SettingsFile file) : base(file) { }

		private const string MANIFEST_OUTPUT_DIR_ATTRIBUTE = "ManifestOutputDirectory";

		private string _manifestOutputDirectory = "";
		public string ManifestOutputDirectory {
			get { return _manifestOutputDirectory; }
			set { _manifestOutputDirectory = value; }
		}

		private const string GENERATE_MANIFEST_NAMES_ATTRIBUTE = "GenerateManifestNames";

		private bool _generateManifestNames = true;
		public bool GenerateManifestNames {
			get { return _generateManifestNames; }
			set { _generateManifestNames = value; }
		}

		private const string DEPLOYMENT_MANIFEST_FILE_ATTRIBUTE = "DeploymentManifestFile";

		private string _deploymentManifestFile = "";
		public string DeploymentManifestFile {
			get { return _deploymentManifestFile; }
			set { _deploymentManifestFile = value; }
		}

		private const string APPLICATION_MANIFEST_ATTRIBUTE = "ApplicationManifestFile";

		private string _applicationManifestFile = "";
		public string ApplicationManifestFile {
			get { return _applicationManifestFile; }
			set { _applicationManifestFile = value; }
		}

		/// <summary>
		/// Read and written as plain text, not through the path helpers used for the two manifest
		/// files and the output directory.
		/// </summary>
		private const string DEP_MAN_TO_APP_MAN_PATH_ATTRIBUTE = "DepManToAppManPath";
		private string _depManToAppManPath = "";
		public string DepManToAppManPath {
			get { return _depManToAppManPath; }
			set { _depManToAppManPath = value; }
		}

		private const string COMPANY_NAME_ATTRIBUTE = "CompanyName";

		private string _companyName = "";
		public string CompanyName {
			get { return _companyName; }
			set { _companyName = value; }
		}

		private const string APPLICATION_NAME_ATTRIBUTE = "ApplicationName";

		private string _applicationName = "";
		public string ApplicationName {
			get { return _applicationName; }
			set { _applicationName = value; }
		}

		private const string PRODUCT_NAME_ATTRIBUTE = "ProductName";

		private string _productName = "";
		public string ProductName {
			get { return _productName; }
			set { _productName = value; }
		}

		private const string SUPPORT_URL_ATTRIBUTE = "SupportUrl";

		private string _supportUrl = "";
		public string SupportUrl {
			get { return _supportUrl; }
			set { _supportUrl = value; }
		}

		private const string ERROR_URL_ATTRIBUTE = "ErrorUrl";

		private string _errorUrl = "";
		public string ErrorUrl {
			get { return _errorUrl; }
			set { _errorUrl = value; }
		}

		private const string DEPLOYMENT_URL_ATTRIBUTE = "DeploymentUrl";

		private string _deploymentUrl = "";
		public string DeploymentUrl {
			get { return _deploymentUrl; }
			set { _deploymentUrl = value; }
		}

		private const string APPLICATION_VERSION_ATTRIBUTE = "ApplicationVersion";

		/// <summary>
		/// A new node starts at 1.0.0.0. Load replaces it with whatever WildCardVersion builds from
		/// the saved text.
		/// </summary>
		private WildCardVersion _applicationVersion = new WildCardVersion(1, 0, 0, 0);
		public WildCardVersion ApplicationVersion {
			get { return _applicationVersion; }
			set { _applicationVersion = value; }
		}

		private const string AUTO_INCREMENT_VERSION_ATTRIBUTE = "AutoIncrementVersion";

		private bool _autoIncrementVersion = true;
		public bool AutoIncrementVersion {
			get { return _autoIncrementVersion; }
			set { _autoIncrementVersion = value; }
		}

		private const string AUTO_DETECT_MAIN_EXE_VERSION_ATTRIBUTE = "AutoDetectMainExeVersion";

		/// <summary>
		/// A new node starts with this flag on, but Load falls back to false when the attribute is
		/// missing. An element without the attribute therefore loads as off, not as this
		/// initialiser.
		/// </summary>
		private bool _autoDetectMainExeVersion = true;
		public bool AutoDetectMainExeVersion {
			get { return _autoDetectMainExeVersion; }
			set { _autoDetectMainExeVersion = value; }
		}

		/// <summary>
		/// Project fetches this node by this constant, so changing the value changes the lookup as
		/// well.
		/// </summary>
		public const string NODE_NAME = "GeneralSettings";
		public override string NodeName {
			get { return NODE_NAME; }
		}
		/// <summary>
		/// Overwrites every field from the element. Booleans take explicit fallbacks and text
		/// values are read without one. ApplicationManifestFile, DeploymentManifestFile and
		/// ManifestOutputDirectory are read as paths.
		/// </summary>
		public override void Load(XmlElement settingsNode) {
			_applicationName = LoadString(settingsNode, APPLICATION_NAME_ATTRIBUTE);
			_productName = LoadString(settingsNode, PRODUCT_NAME_ATTRIBUTE);
			_companyName = LoadString(settingsNode, COMPANY_NAME_ATTRIBUTE);
			_deploymentUrl = LoadString(settingsNode, DEPLOYMENT_URL_ATTRIBUTE);
			_supportUrl = LoadString(settingsNode, SUPPORT_URL_ATTRIBUTE);
			_errorUrl = LoadString(settingsNode, ERROR_URL_ATTRIBUTE);

			// The version round-trips through its string form. Save writes
			// ApplicationVersion.ToString() and this line rebuilds the object from that text, so
			// formatting and parsing in WildCardVersion must agree for the value to survive.
			_applicationVersion = new WildCardVersion(LoadString(settingsNode, APPLICATION_VERSION_ATTRIBUTE));
			_autoIncrementVersion = LoadBoolean(settingsNode, AUTO_INCREMENT_VERSION_ATTRIBUTE, true);
			_autoDetectMainExeVersion = LoadBoolean(settingsNode, AUTO_DETECT_MAIN_EXE_VERSION_ATTRIBUTE, false);
			_applicationManifestFile = LoadPath(settingsNode, APPLICATION_MANIFEST_ATTRIBUTE);
			_deploymentManifestFile = LoadPath(settingsNode, DEPLOYMENT_MANIFEST_FILE_ATTRIBUTE);
			_manifestOutputDirectory = LoadPath(settingsNode, MANIFEST_OUTPUT_DIR_ATTRIBUTE);
			// GenerateManifestNames falls back to true, the same as its field initialiser.
			_generateManifestNames = LoadBoolean(settingsNode, GENERATE_MANIFEST_NAMES_ATTRIBUTE, true);
			_depManToAppManPath = LoadString(settingsNode, DEP_MAN_TO_APP_MAN_PATH_ATTRIBUTE);
		}

		/// <summary>
		/// Writes the same fourteen attributes that Load reads. The two lists differ in order but
		/// must use the same constants for every value to come back.
		/// </summary>
		public override void Save(XmlElement settingsNode) {
			SaveString(settingsNode, APPLICATION_NAME_ATTRIBUTE, _applicationName);
			SaveString(settingsNode, PRODUCT_NAME_ATTRIBUTE, _productName);
			SaveString(settingsNode, COMPANY_NAME_ATTRIBUTE, _companyName);
			SaveString(settingsNode, DEPLOYMENT_URL_ATTRIBUTE, _deploymentUrl);
			SaveString(settingsNode, SUPPORT_URL_ATTRIBUTE, _supportUrl);
			SaveString(settingsNode, ERROR_URL_ATTRIBUTE, _errorUrl);

			// The version is written as its ToString text, which Load passes back to the
			// WildCardVersion constructor.
			SaveValue(settingsNode, APPLICATION_VERSION_ATTRIBUTE, _applicationVersion.ToString());
			SaveValue(settingsNode, AUTO_INCREMENT_VERSION_ATTRIBUTE, _autoIncrementVersion);
			SaveValue(settingsNode, AUTO_DETECT_MAIN_EXE_VERSION_ATTRIBUTE, _autoDetectMainExeVersion);
			SavePath(settingsNode, APPLICATION_MANIFEST_ATTRIBUTE, _applicationManifestFile);
			SavePath(settingsNode, DEPLOYMENT_MANIFEST_FILE_ATTRIBUTE, _deploymentManifestFile);
			SaveValue(settingsNode, GENERATE_MANIFEST_NAMES_ATTRIBUTE, _generateManifestNames);
			SavePath(settingsNode, MANIFEST_OUTPUT_DIR_ATTRIBUTE, _manifestOutputDirectory);
			SaveString(settingsNode, DEP_MAN_TO_APP_MAN_PATH_ATTRIBUTE, _depManToAppManPath);
		}

		public override void Validate(ValidationErrorCollection errors) {
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
