/*
 * Stores one inclusion rule as a settings node and copies it to and from an XML element named by
 * NODE_NAME. Each of the eleven fields has a public property with no checks and one attribute
 * constant. Load and Save pass every field through the base class helpers under that constant.
 * FileInclusionRuleset finds rule elements by NODE_NAME and calls Load and Save on each, so
 * changing that string or an attribute constant changes how existing settings files are read.
 */
using System;
using System.IO;
using System.Xml;

using BrisaLin.Core;
using ZaldaRo.Libraries.Core;

namespace ZaldaRo.Configuration
{
    public class FileInclusionRule : SettingsNode
    {
        /// <summary>
        /// FileInclusionRuleset matches elements against this name when loading and creates
        /// elements with it when saving, so it is part of the stored format.
        /// </summary>
        public const string NODE_NAME = "FileInclusionRule";

        /// <summary>
        /// Existing files hold their values under these strings, so renaming one makes Load look
        /// for a different attribute than earlier files contain.
        /// </summary>
        private const string RULE_NAME_ATTRIBUTE = "RuleName";
        private const string FILE_ATTRIBUTE = "File";
        private const string DIRECTORY_ATTRIBUTE = "Directory";
        private const string INCLUDE_PATTERN_ATTRIBUTE = "IncludePattern";
        private const string EXCLUDE_PATTERN_ATTRIBUTE = "ExcludePattern";
        private const string MAINTAIN_FOLDERS_ATTRIBUTE = "MaintainFolders";
        private const string RECURSIVE_ATTRIBUTE = "Recursive";
        private const string INSTALL_DIR_ATTRIBUTE = "InstallDirectory";
        private const string DOWNLOAD_GROUP_ATTRIBUTE = "DownloadGroup";
        private const string INCLUDE_MODE_ATTRIBUTE = "IncludeMode";
        private const string FILE_TYPE_ATTRIBUTE = "FileType";

        /// <summary>
        /// These are the initial values for a rule built in code. Load passes the same
        /// AlwaysInclude, Default and true values as the third argument for IncludeMode, FileType,
        /// MaintainFolders and Recursive.
        /// </summary>
        private FileIncludeMode _includeMode = FileIncludeMode.AlwaysInclude;
        private FileType _fileType = FileType.Default;
        private string _ruleName = "";
        private string _file = "";
        private string _directory = "";
        private string _includePattern = "";
        private string _excludePattern = "";
        private bool _maintainFolders = true;
        private bool _recursive = true;
        private string _installDirectory = "";
        private string _downloadGroup = "";

        public FileInclusionRule(SettingsFile file)
            : base(file)
        {
        }


        public override string NodeName
        {
            get { return NODE_NAME; }
        }

        public string RuleName
        {
            get { return _ruleName; }
            set { _ruleName = value; }
        }

        public string File
        {
            get { return _file; }
            set { _file = value; }
        }

        public string Directory
        {
            get { return _directory; }
            set { _directory = value; }
        }

        public string IncludePattern
        {
            get { return _includePattern; }
            set { _includePattern = value; }
        }

        public string ExcludePattern
        {
            get { return _excludePattern; }
            set { _excludePattern = value; }
        }

        public bool MaintainFolders
        {
            get { return _maintainFolders; }
            set { _maintainFolders = value; }
        }

        public bool Recursive
        {
            get { return _recursive; }
            set { _recursive = value; }
        }

        public string InstallDirectory
        {
            get { return _installDirectory; }
            set { _installDirectory = value; }
        }

        public string DownloadGroup
        {
            get { return _downloadGroup; }
            set { _downloadGroup = value; }
        }

        public FileIncludeMode IncludeMode
        {
            get { return _includeMode; }
            set { _includeMode = value; }
        }

        public FileType FileType
        {
            get { return _fileType; }
            set { _fileType = value; }
        }

    #region SettingsNode Members

        /// <summary>
        /// Assigns every field, so calling it on an instance already in use keeps nothing of the
        /// earlier state. File and Directory go through LoadPath, while InstallDirectory and the
        /// patterns are read as plain strings, so only those two get whatever path handling the
        /// base class applies.
        /// </summary>
        public override void Load(XmlElement settingsNode)
        {
            _ruleName = LoadString(settingsNode, RULE_NAME_ATTRIBUTE);
            _file = LoadPath(settingsNode, FILE_ATTRIBUTE);
            _directory = LoadPath(settingsNode, DIRECTORY_ATTRIBUTE);
            _includePattern = LoadString(settingsNode, INCLUDE_PATTERN_ATTRIBUTE);
            _excludePattern= LoadString(settingsNode, EXCLUDE_PATTERN_ATTRIBUTE);
            _maintainFolders = LoadBoolean(settingsNode, MAINTAIN_FOLDERS_ATTRIBUTE, true);
            _recursive = LoadBoolean(settingsNode, RECURSIVE_ATTRIBUTE, true);
            _installDirectory = LoadString(settingsNode, INSTALL_DIR_ATTRIBUTE);
            _downloadGroup = LoadString(settingsNode, DOWNLOAD_GROUP_ATTRIBUTE);
            _includeMode= LoadEnum<FileIncludeMode>(settingsNode, INCLUDE_MODE_ATTRIBUTE, FileIncludeMode.AlwaysInclude);
            _fileType = LoadEnum<FileType>(settingsNode, FILE_TYPE_ATTRIBUTE, FileType.Default);
        }

        /// <summary>
        /// Writes all eleven values under the same attribute names Load reads. Booleans and the two
        /// enums go through SaveValue, and each string field uses the Save helper that matches its
        /// Load call, path for path and string for string.
        /// </summary>
        public override void Save(XmlElement settingsNode)
        {
            SaveString(settingsNode, RULE_NAME_ATTRIBUTE, _ruleName);
            SavePath(settingsNode, FILE_ATTRIBUTE, _file);
            SavePath(settingsNode, DIRECTORY_ATTRIBUTE, _directory);
            SaveString(settingsNode, INCLUDE_PATTERN_ATTRIBUTE, _includePattern);
            SaveString(settingsNode, EXCLUDE_PATTERN_ATTRIBUTE, _excludePattern);
            SaveValue(settingsNode, MAINTAIN_FOLDERS_ATTRIBUTE, _maintainFolders);
            SaveValue(settingsNode, RECURSIVE_ATTRIBUTE, _recursive);
            SaveString(settingsNode, INSTALL_DIR_ATTRIBUTE, _installDirectory);
            SaveString(settingsNode, DOWNLOAD_GROUP_ATTRIBUTE, _downloadGroup);
            SaveValue(settingsNode, INCLUDE_MODE_ATTRIBUTE, _includeMode);
            SaveValue(settingsNode, FILE_TYPE_ATTRIBUTE, _fileType);
        }

        public override void Validate(ValidationErrorCollection errors)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    #endregion
    }
}
