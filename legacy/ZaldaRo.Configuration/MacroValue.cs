/*
 * Pairs a scheme name with a macro's value for that scheme and stores both as attributes of a
 * MacroValue element. Macro creates, loads and saves these as its children.
 */
using System;

using System.Xml;
using BrisaLin.Core;



namespace ZaldaRo.Configuration
{
    public class MacroValue : SettingsNode
    {
        public const string NODE_NAME = "MacroValue";

        private const string SCHEME_NAME_ATTRIBUTE = "SchemeName";
        private const string MACRO_VALUE_ATTRIBUTE = "Value";

        /// <summary>
        /// Both start empty. Macro.GetSchemeValue treats an empty or null Value the same as no
        /// matching entry and returns the macro's DefaultValue.
        /// </summary>
        private string _schemeName = "";
        private string _value = "";


        public MacroValue(SettingsFile file)
            : base(file)
        {
        }


        public override string NodeName
        {
            get { return NODE_NAME; }
        }

        /// <summary>
        /// Macro.GetSchemeValue compares this name exactly, while Macro.SetSchemeValue ignores
        /// case.
        /// </summary>
        public string SchemeName
        {
            get { return _schemeName; }
            set { _schemeName = value; }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public override void Load(XmlElement settingsNode)
        {
            _schemeName = LoadString(settingsNode, SCHEME_NAME_ATTRIBUTE);
            _value = LoadString(settingsNode, MACRO_VALUE_ATTRIBUTE);
        }

        public override void Save(System.Xml.XmlElement settingsNode)
        {
            SaveString(settingsNode, SCHEME_NAME_ATTRIBUTE, _schemeName);
            SaveString(settingsNode, MACRO_VALUE_ATTRIBUTE, _value);
        }

        public override void Validate(ValidationErrorCollection errors)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
