/*
 * Represents one prerequisite assembly by its file name, kept in a single FileName attribute that
 * is read with LoadPath and written with SavePath. InstallationSettings creates one of these per
 * matching child element and writes one element per entry.
 */
using System.Xml;
using BrisaLin.Core;

namespace ZaldaRo.Configuration
{
    public class PrerequisiteAssembly : SettingsNode
    {
        public const string NODE_NAME = "PrerequisiteAssembly";
        private const string FILE_NAME_ATTRIBUTE = "FileName";

        private string _filename = "";

        public PrerequisiteAssembly(SettingsFile file)
            : base(file)
        {

        }

        /// <summary>
        /// Used by InstallationSettings.GetNewPrerequisite; it chains to the one-argument
        /// constructor so the base setup runs first.
        /// </summary>
        public PrerequisiteAssembly(SettingsFile file, string filename)
            : this(file)
        {
            _filename = filename;
        }

        public override string NodeName
        {
            get { return NODE_NAME; }
        }

        public string FileName
        {
            get { return _filename; }
            set { _filename = value; }
        }

        public override void Load(XmlElement settingsNode)
        {
            _filename = LoadPath(settingsNode, FILE_NAME_ATTRIBUTE);
        }

        public override void Save(XmlElement settingsNode)
        {
            SavePath(settingsNode, FILE_NAME_ATTRIBUTE, _filename);
        }

        /// <summary>
        /// Adds nothing to errors, so a prerequisite never fails validation.
        /// </summary>
        public override void Validate(ValidationErrorCollection errors)
        {
        }
    }
}
