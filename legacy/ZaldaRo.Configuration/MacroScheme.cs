/*
 * Holds a scheme's name and description as a settings node and copies both to and from the Name
 * and Description attributes of a MacroScheme element.
 */
using System;

using BrisaLin.Core;
using System.Xml;

namespace ZaldaRo.Configuration
{
    public class MacroScheme : SettingsNode
    {
        public const string NODE_NAME = "MacroScheme";

        private const string SCHEME_NAME_ATTRIBUTE = "Name";
        private const string SCHEME_DESC_ATTRIBUTE = "Description";

        /// <summary>
        /// Both start empty. Macro.GetSchemeValue takes a scheme name as a plain string and holds
        /// no reference to a MacroScheme object.
        /// </summary>
        private string _name = "";
        private string _description = "";
        

        public MacroScheme(SettingsFile file)
            : base(file)
        {
        }


        public override string NodeName
        {
            get { return NODE_NAME; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }


        public override void Load(System.Xml.XmlElement settingsNode)
        {
            _name = LoadString(settingsNode, SCHEME_NAME_ATTRIBUTE);
            _description = LoadString(settingsNode, SCHEME_DESC_ATTRIBUTE);
        }

        /// <summary>
        /// Uses the same two attribute names as Load, so the two methods must change together.
        /// </summary>
        public override void Save(System.Xml.XmlElement settingsNode)
        {
            SaveString(settingsNode, SCHEME_NAME_ATTRIBUTE, _name);
            SaveString(settingsNode, SCHEME_DESC_ATTRIBUTE, _description);
        }

        public override void Validate(ValidationErrorCollection errors)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
