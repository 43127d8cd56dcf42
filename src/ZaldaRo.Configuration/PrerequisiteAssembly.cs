/*
 * Records one prerequisite assembly by its file name, stored as a path attribute through the base
 * class's path helpers. The second constructor lets callers set the name when they create the
 * object. Validate adds no errors.
 */
using System.Xml;
using ZaldaRo.Core;

namespace ZaldaRo.Configuration
{
    public class PrerequisiteAssembly : SettingsNode
    {
        public const string NODE_NAME = "PrerequisiteAssembly";

        public PrerequisiteAssembly(SettingsFile file)
            : base(file) { }

        /// <summary>
        /// Runs the single-argument constructor first, then replaces the empty default with the
        /// given name.
        /// </summary>
        public PrerequisiteAssembly(SettingsFile file, string filename)
            : this(file)
        {
            _filename = filename;
        }

        #region SettingsNode Members
        public override string NodeName
        {
            get { return NODE_NAME; }
        }
        #endregion

        #region FileName
        private const string FILE_NAME_ATTRIBUTE = "FileName";
        private string _filename = "";

        public string FileName
        {
            get { return _filename; }
            set { _filename = value; }
        }
        #endregion

        public override void Load(XmlElement settingsNode)
        {
            // Load replaces any name set at construction.
            _filename = LoadPath(settingsNode, FILE_NAME_ATTRIBUTE);
        }

        public override void Save(XmlElement settingsNode)
        {
            SavePath(settingsNode, FILE_NAME_ATTRIBUTE, _filename);
        }

        public override void Validate(ValidationErrorCollection errors)
        {
        }
    }
}
