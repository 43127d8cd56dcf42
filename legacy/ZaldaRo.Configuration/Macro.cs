/*
 * Holds a named macro with a default value and a list of per-scheme values, stored as a Macro
 * element with one MacroValue child per entry. Load and Save handle the children the same way
 * FileInclusionRuleset handles its rules. GetSchemeValue and SetSchemeValue read and update the
 * list by scheme name.
 */
using System;
using System.Collections.Generic;

using System.Xml;
using BrisaLin.Core;

namespace ZaldaRo.Configuration
{
    public class Macro : SettingsNode
    {
        public const string NODE_NAME = "Macro";
        
        private const string MACRO_NAME_ATTRIBUTE = "Name";
        private const string MACRO_DEFAULT_VALUE_ATTRIBUTE = "DefaultValue";

        private string _name = "";
        private string _defaultValue = "";
        private readonly List<MacroValue> _values = new List<MacroValue>();

        public Macro(SettingsFile file)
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

        public string DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        public List<MacroValue> Values
        {
            get { return _values; }
        }

        /// <summary>
        /// Returns an empty value bound to the same SettingsFile; it is not added to Values.
        /// </summary>
        public MacroValue GetNewValue()
        {
            return new MacroValue(SettingsFile);
        }

        public override void Load(System.Xml.XmlElement settingsNode)
        {
            _name = LoadString(settingsNode, MACRO_NAME_ATTRIBUTE);
            _defaultValue = LoadString(settingsNode, MACRO_DEFAULT_VALUE_ATTRIBUTE);

            MacroValue value;
            // Matches MacroValue elements at any depth and appends them to the existing list, so
            // loading twice into one instance repeats the values.
            foreach (XmlElement node in settingsNode.GetElementsByTagName(MacroValue.NODE_NAME))
            {
                value = new MacroValue(SettingsFile);
                value.Load(node);
                _values.Add(value);
            }
        }

        public override void Save(System.Xml.XmlElement settingsNode)
        {
            SaveString(settingsNode, MACRO_NAME_ATTRIBUTE, _name);
            SaveString(settingsNode, MACRO_DEFAULT_VALUE_ATTRIBUTE, _defaultValue);

            XmlElement node;
            foreach (MacroValue value in _values)
            {
                node = settingsNode.OwnerDocument.CreateElement(MacroValue.NODE_NAME);
                value.Save(node);
                settingsNode.AppendChild(node);
            }
        }

        public override void Validate(ValidationErrorCollection errors)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Returns the Value of the first entry whose SchemeName equals schemeName exactly, with
        /// case counting. It falls back to DefaultValue when that Value is null or empty or when no
        /// entry matches. With DefaultValue "d" and entries Dev="" and Prod="x", "Prod" gives "x",
        /// while "Dev" and "prod" both give "d".
        /// </summary>
        public string GetSchemeValue(string schemeName)
        {
            foreach (MacroValue value in _values)
            {
                if (value.SchemeName == schemeName)
                {
                    if (string.IsNullOrEmpty(value.Value))
                        return _defaultValue;
                    else
                        return value.Value;
                }
            }

            return _defaultValue;
        }

        /// <summary>
        /// Compares names through ToLower, ignoring case, and sets Value on every matching entry,
        /// not just the first. If none matches, nothing is added. A null schemeName or SchemeName
        /// throws NullReferenceException.
        /// </summary>
        public void SetSchemeValue(string schemeName, string value)
        {
            foreach (MacroValue val in _values)
            {
                if (val.SchemeName.ToLower() == schemeName.ToLower())
                {
                    val.Value = value;
                }
            }
        }
    }
}
