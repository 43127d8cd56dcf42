/*
 * Models a named macro whose value can vary by scheme. Macro holds a name, a default value and a
 * list of MacroValue entries, each pairing a scheme name with a value. Both classes store their
 * data as attributes, and a Macro element holds its MacroValue entries as child elements, written
 * and read in list order. GetSchemeValue resolves a value for a scheme and falls back to the
 * default. SetSchemeValue and SchemeNameChanged only update entries that already exist.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using ZaldaRo.Core;

namespace ZaldaRo.Configuration
{
    public class MacroValue : SettingsNode
    {
        public const string NODE_NAME = "MacroValue";

        public MacroValue(SettingsFile file)
            : base(file) { }

        #region SettingsNode Members
        public override string NodeName
        {
            get { return NODE_NAME; }
        }
        #endregion

        #region SchemeName
        private const string SCHEME_NAME_ATTRIBUTE = "SchemeName";
        private string _schemeName = "";

        public string SchemeName
        {
            get { return _schemeName; }
            set { _schemeName = value; }
        }
        #endregion

        #region Value
        private const string MACRO_VALUE_ATTRIBUTE = "Value";
        /// <summary>
        /// Holds the scheme-specific value; left empty, it makes GetSchemeValue return the macro's
        /// default instead.
        /// </summary>
        private string _value = "";

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
        #endregion

        public override void Load(XmlElement settingsNode)
        {
            _schemeName = LoadString(settingsNode, SCHEME_NAME_ATTRIBUTE);
            _value = LoadString(settingsNode, MACRO_VALUE_ATTRIBUTE);
        }

        public override void Save(XmlElement settingsNode)
        {
            SaveString(settingsNode, SCHEME_NAME_ATTRIBUTE, _schemeName);
            SaveString(settingsNode, MACRO_VALUE_ATTRIBUTE, _value);
        }

        public override void Validate(ValidationErrorCollection errors)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

    public class Macro : SettingsNode
    {
        public const string NODE_NAME = "Macro";

        public Macro(SettingsFile file)
            : base(file) { }

        #region SettingsNode Members
        public override string NodeName
        {
            get { return NODE_NAME; }
        }
        #endregion

        #region Name
        private const string MACRO_NAME_ATTRIBUTE = "Name";
        private string _name = "";

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        #endregion

        #region Default Value
        private const string MACRO_DEFAULT_VALUE_ATTRIBUTE = "DefaultValue";
        private string _defaultValue = "";

        public string DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }
        #endregion

        #region Values
        private readonly List<MacroValue> _values = new List<MacroValue>();

        public List<MacroValue> Values
        {
            get { return _values; }
        }
        #endregion

        /// <summary>
        /// Returns a value bound to the same settings file but not attached to anything; it is not
        /// added to Values.
        /// </summary>
        public MacroValue GetNewValue()
        {
            return new MacroValue(SettingsFile);
        }

        public override void Load(XmlElement settingsNode)
        {
            _name = LoadString(settingsNode, MACRO_NAME_ATTRIBUTE);
            _defaultValue = LoadString(settingsNode, MACRO_DEFAULT_VALUE_ATTRIBUTE);

            // A descendant search by tag name. MacroValue elements sit under this Macro element,
            // and each is appended after any values already in the list.
            foreach (XmlElement macroValueElement in settingsNode.GetElementsByTagName(MacroValue.NODE_NAME))
            {
                var newMacroValue = new MacroValue(SettingsFile);
                newMacroValue.Load(macroValueElement);

                _values.Add(newMacroValue);
            }
        }

        public override void Save(XmlElement settingsNode)
        {
            SaveString(settingsNode, MACRO_NAME_ATTRIBUTE, _name);
            SaveString(settingsNode, MACRO_DEFAULT_VALUE_ATTRIBUTE, _defaultValue);

            foreach (var macroValue in _values)
            {
                var macroValueElement = settingsNode.OwnerDocument.CreateElement(MacroValue.NODE_NAME);
                macroValue.Save(macroValueElement);

                settingsNode.AppendChild(macroValueElement);
            }
        }

        public override void Validate(ValidationErrorCollection errors)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Matches the scheme name exactly, case included, and stops at the first match. Example:
        /// with DefaultValue "x" and an entry ("Release", ""), GetSchemeValue("Release") gives "x".
        /// GetSchemeValue("release") also gives "x", because no entry matches.
        /// </summary>
        public string GetSchemeValue(string schemeName)
        {
            foreach (var value in _values)
            {
                if (value.SchemeName == schemeName)
                {
                    if (string.IsNullOrEmpty(value.Value))
                        return _defaultValue;

                    return value.Value;
                }
            }

            return _defaultValue;
        }

        /// <summary>
        /// Compares names case-insensitively and updates every matching entry, not just the first.
        /// When no entry exists for the scheme, nothing is added and the call changes nothing.
        /// </summary>
        public void SetSchemeValue(string schemeName, string value)
        {
            foreach (var macroValue in _values)
            {
                if (macroValue.SchemeName.ToLower() == schemeName.ToLower())
                {
                    macroValue.Value = value;
                }
            }
        }

        /// <summary>
        /// Called from MacroSet when a scheme is renamed. Every entry whose scheme name matches
        /// oldName in any case takes newName, so the values stay linked to their scheme.
        /// </summary>
        internal void SchemeNameChanged(string oldName, string newName)
        {
            foreach (var macroValue in _values)
            {
                if (macroValue.SchemeName.ToLower() == oldName.ToLower())
                {
                    macroValue.SchemeName = newName;
                }
            }
        }
    }
}
