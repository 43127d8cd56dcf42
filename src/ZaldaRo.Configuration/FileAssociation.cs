/*
 * Keeps one file association's extension, description, ProgId and icon file as attributes of a
 * FileAssociation element. Load and Save pair up attribute by attribute. The icon file goes
 * through the path helpers and the other three values through the string helpers. Validate adds no
 * errors, so any values pass it, including empty ones.
 */
using System.Xml;
using ZaldaRo.Core;

namespace ZaldaRo.Configuration
{
    public class FileAssociation : SettingsNode
    {
        public const string NODE_NAME = "FileAssociation";

        public FileAssociation(SettingsFile file)
            : base(file) { }

        #region SettingsNode Members
        public override string NodeName
        {
            get { return NODE_NAME; }
        }
        #endregion

        #region FileExtension Property
        private const string FILE_EXTENSION_ATTRIBUTE = "FileExtension";
        /// <summary>
        /// Starts empty, not null, and Load replaces it with whatever LoadString returns.
        /// </summary>
        private string _fileExtension = "";

        public string FileExtension
        {
            get { return _fileExtension; }
            set { _fileExtension = value; }
        }
        #endregion

        #region Description Property
        private const string DESCRIPTION_ATTRIBUTE = "Description";
        private string _description = "";

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        #endregion

        #region ProgId Property
        private const string PROG_ID_ATTRIBUTE = "ProgId";
        private string _progId = "";

        public string ProgId
        {
            get { return _progId; }
            set { _progId = value; }
        }
        #endregion

        #region IconFileName Property
        private const string ICON_FILE_NAME_ATTRIBUTE = "IconFileName";
        private string _iconFileName = "";

        public string IconFileName
        {
            get { return _iconFileName; }
            set { _iconFileName = value; }
        }
        #endregion

        /// <summary>
        /// Reads each attribute independently. The four values are not checked against each other,
        /// and the element has no children to read.
        /// </summary>
        public override void Load(XmlElement settingsNode)
        {
            _fileExtension = LoadString(settingsNode, FILE_EXTENSION_ATTRIBUTE);
            _description = LoadString(settingsNode, DESCRIPTION_ATTRIBUTE);
            _progId = LoadString(settingsNode, PROG_ID_ATTRIBUTE);
            _iconFileName = LoadPath(settingsNode, ICON_FILE_NAME_ATTRIBUTE);
        }

        public override void Save(XmlElement settingsNode)
        {
            SaveString(settingsNode, FILE_EXTENSION_ATTRIBUTE, _fileExtension);
            SaveString(settingsNode, DESCRIPTION_ATTRIBUTE, _description);
            SaveString(settingsNode, PROG_ID_ATTRIBUTE, _progId);
            // The icon is the only path-typed value, matching LoadPath in Load. Changing one side
            // alone would make the value read back through a different helper from the one that
            // wrote it.
            SavePath(settingsNode, ICON_FILE_NAME_ATTRIBUTE, _iconFileName);
        }

        public override void Validate(ValidationErrorCollection errors)
        {
        }
    }
}
