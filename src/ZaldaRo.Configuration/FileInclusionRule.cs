/*
 * Holds one rule for choosing files to include in a project, as a settings node. The rule has a
 * name, a single file or a directory with include and exclude patterns, and flags for keeping
 * folders, recursing and leaving out assemblies. It also has an install directory, a download
 * group, an include mode and a file type. Load reads each value from an attribute of the given XML
 * element, and Save writes it back under the same attribute name. Both methods must name the same
 * attributes for every value to survive a save and load. File and Directory go through the path
 * helpers; the other text values go through the plain string helpers.
 */
using System;
using System.Xml;
using ZaldaRo.Core;

namespace ZaldaRo.Configuration
{
	public class FileInclusionRule : SettingsNode
	{
		/// <summary>
		/// NodeName returns this constant as the element name the node reports for itself.
		/// </summary>
		public const string NODE_NAME = "FileInclusionRule";

		private const string RULE_NAME_ATTRIBUTE = "RuleName";

		private string _ruleName = "";
		private const string FILE_ATTRIBUTE = "File";

		private string _file = "";
		private const string DIRECTORY_ATTRIBUTE = "Directory";

		private string _directory = "";
		private const string INCLUDE_PATTERN_ATTRIBUTE = "IncludePattern";

		private string _includePattern = "";
		private const string EXCLUDE_PATTERN_ATTRIBUTE = "ExcludePattern";

		private string _excludePattern = "";
		private const string MAINTAIN_FOLDERS_ATTRIBUTE = "MaintainFolders";

		/// <summary>
		/// Each field initialiser equals the fallback Load passes when its attribute is missing. A
		/// new rule and a rule loaded from an element without these attributes therefore agree:
		/// folders kept, recursion on, assemblies not excluded, File mode and App type.
		/// </summary>
		private bool _maintainFolders = true;

		private const string NOT_ASSEMBLIES_ATTRIBUTE = "NotAssemblies";
		private bool _notAssemblies = false;

		private const string RECURSIVE_ATTRIBUTE = "Recursive";

		private bool _recursive = true;
		private const string INSTALL_DIR_ATTRIBUTE = "InstallDirectory";
		private string _installDirectory = "";
		private const string DOWNLOAD_GROUP_ATTRIBUTE = "DownloadGroup";

		private string _downloadGroup = "";
		private const string INCLUDE_MODE_ATTRIBUTE = "IncludeMode";

		/// <summary>
		/// The two enum fields are written with SaveValue and read back with LoadEnum, which falls
		/// back to File and App when the attribute is absent.
		/// </summary>
		private FileIncludeMode _includeMode = FileIncludeMode.File;
		private const string FILE_TYPE_ATTRIBUTE = "FileType";

		private FileType _fileType = FileType.App;
      
		public FileInclusionRule(SettingsFile file) : base(file) { }

		public override string NodeName {
			get { return NODE_NAME; }
		}

		public string RuleName {
			get { return _ruleName; }
			set { _ruleName = value; }
		}

		public string File {
			get { return _file; }
			set { _file = value; }
		}

		public string Directory {
			get { return _directory; }
			set { _directory = value; }
		}

		public string IncludePattern {
			get { return _includePattern; }
			set { _includePattern = value; }
		}

		public string ExcludePattern {
			get { return _excludePattern; }
			set { _excludePattern = value; }
		}

		public bool MaintainFolders {
			get { return _maintainFolders; }
			set { _maintainFolders = value; }
		}

		public bool NotAssemblies {
			get { return _notAssemblies; }
			set { _notAssemblies = value; }
		}

		public bool Recursive {
			get { return _recursive; }
			set { _recursive = value; }
		}

		public string InstallDirectory {
			get { return _installDirectory; }
			set { _installDirectory = value; }
		}

		public string DownloadGroup {
			get { return _downloadGroup; }
			set { _downloadGroup = value; }
		}

		public FileIncludeMode IncludeMode {
			get { return _includeMode; }
			set { _includeMode = value; }
		}

		public FileType FileType {
			get { return _fileType; }
			set { _fileType = value; }
		}

		/// <summary>
		/// Overwrites every field from the element's attributes. Text values are read with no
		/// fallback, while the booleans and enums take explicit defaults equal to the field
		/// initialisers.
		/// </summary>
		public override void Load(XmlElement settingsNode) {
			_ruleName = LoadString(settingsNode, RULE_NAME_ATTRIBUTE);
			// File and Directory use the path helpers on both load and save, unlike every other
			// text value in this node.
			_file = LoadPath(settingsNode, FILE_ATTRIBUTE);
			_directory = LoadPath(settingsNode, DIRECTORY_ATTRIBUTE);
			_includePattern = LoadString(settingsNode, INCLUDE_PATTERN_ATTRIBUTE);
			_excludePattern = LoadString(settingsNode, EXCLUDE_PATTERN_ATTRIBUTE);
			_maintainFolders = LoadBoolean(settingsNode, MAINTAIN_FOLDERS_ATTRIBUTE, true);
			_notAssemblies = LoadBoolean(settingsNode, NOT_ASSEMBLIES_ATTRIBUTE, false);
			_recursive = LoadBoolean(settingsNode, RECURSIVE_ATTRIBUTE, true);
			_installDirectory = LoadString(settingsNode, INSTALL_DIR_ATTRIBUTE);
			_downloadGroup = LoadString(settingsNode, DOWNLOAD_GROUP_ATTRIBUTE);
			_includeMode = LoadEnum(settingsNode, INCLUDE_MODE_ATTRIBUTE, FileIncludeMode.File);
			_fileType = LoadEnum(settingsNode, FILE_TYPE_ATTRIBUTE, FileType.App);
		}

		/// <summary>
		/// Writes the same twelve attributes that Load reads, using the same constants in the same
		/// order. A new field has to be added to both methods to survive a round trip.
		/// </summary>
		public override void Save(XmlElement settingsNode) {
			SaveString(settingsNode, RULE_NAME_ATTRIBUTE, _ruleName);
			SavePath(settingsNode, FILE_ATTRIBUTE, _file);
			SavePath(settingsNode, DIRECTORY_ATTRIBUTE, _directory);
			SaveString(settingsNode, INCLUDE_PATTERN_ATTRIBUTE, _includePattern);
			SaveString(settingsNode, EXCLUDE_PATTERN_ATTRIBUTE, _excludePattern);
			SaveValue(settingsNode, MAINTAIN_FOLDERS_ATTRIBUTE, _maintainFolders);
			SaveValue(settingsNode, NOT_ASSEMBLIES_ATTRIBUTE, _notAssemblies);
			SaveValue(settingsNode, RECURSIVE_ATTRIBUTE, _recursive);
			SaveString(settingsNode, INSTALL_DIR_ATTRIBUTE, _installDirectory);
			SaveString(settingsNode, DOWNLOAD_GROUP_ATTRIBUTE, _downloadGroup);
			SaveValue(settingsNode, INCLUDE_MODE_ATTRIBUTE, _includeMode);
			SaveValue(settingsNode, FILE_TYPE_ATTRIBUTE, _fileType);
		}

		public override void Validate(ValidationErrorCollection errors) {
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
