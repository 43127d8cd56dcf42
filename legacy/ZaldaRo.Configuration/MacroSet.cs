/*
 * Holds the macros, the schemes they can take values for, and the name of the active scheme, and
 * maps them to one XML element with a child element per scheme and per macro. Load reads the
 * active name and appends a MacroScheme or Macro for each matching element. Save writes the name
 * and then one child per list entry, schemes before macros. Names are compared without regard to
 * case, by lower-casing both sides, both when overriding values and when finding the active
 * scheme.
 */
using System.Collections.Generic;
using System.Xml;
using BrisaLin.Core;

namespace ZaldaRo.Configuration
{
    public class MacroSet : SettingsNode
    {
        public const string NODE_NAME = "MacroSet";
        private const string ACTIVE_SCHEME_NAME_ATTRIBUTE = "ActiveSchemeName";

        private readonly List<MacroScheme> _schemes = new List<MacroScheme>();
        private readonly List<Macro> _macros = new List<Macro>();

        private string _activeSchemeName = "";

        public MacroSet(SettingsFile file) : base(file) { }

        public override string NodeName
        {
            get { return NODE_NAME; }
        }

        public string ActiveSchemeName
        {
            get { return _activeSchemeName; }
            set { _activeSchemeName = value; }
        }

        /// <summary>
        /// Changes every macro whose name matches, not just the first. Each one gets the value for
        /// the named scheme and also takes it as its default value. When nothing matches, nothing
        /// changes.
        /// </summary>
        public void OverrideValue(string schemeName, string macroName, string value)
        {
            foreach (Macro m in _macros)
            {
                if (m.Name.ToLower() == macroName.ToLower())
                {
                    m.SetSchemeValue(schemeName, value);
                    m.DefaultValue = value;
                }
            }
        }

        public List<MacroScheme> Schemes
        {
            get { return _schemes; }
        }

        public MacroScheme GetNewScheme()
        {
            return new MacroScheme(SettingsFile);
        }

        /// <summary>
        /// Builds a new scheme on this node's SettingsFile that takes only Description and Name
        /// from the source. The result is not added to Schemes.
        /// </summary>
        public MacroScheme GetCopyOfScheme(MacroScheme schemeToCopyFrom)
        {
            var scheme = new MacroScheme(SettingsFile);
            scheme.Description = schemeToCopyFrom.Description;
            scheme.Name = schemeToCopyFrom.Name;

            return scheme;
        }

        public List<Macro> Macros
        {
            get { return _macros; }
        }

        public Macro GetNewMacro()
        {
            return new Macro(SettingsFile);
        }

        public override void Load(XmlElement settingsNode)
        {
            _activeSchemeName = LoadString(settingsNode, ACTIVE_SCHEME_NAME_ATTRIBUTE);

            // Matches descendants at any depth and appends them to lists that Load does not clear
            // first.
            foreach (XmlElement e in settingsNode.GetElementsByTagName(MacroScheme.NODE_NAME))
            {
                var scheme = new MacroScheme(SettingsFile);
                scheme.Load(e);
                _schemes.Add(scheme);
            }

            foreach (XmlElement e in settingsNode.GetElementsByTagName(Macro.NODE_NAME))
            {
                var m = new Macro(SettingsFile);
                m.Load(e);
                _macros.Add(m);
            }
        }

        public override void Save(XmlElement settingsNode)
        {
            // save attributes
            SaveString(settingsNode, ACTIVE_SCHEME_NAME_ATTRIBUTE, _activeSchemeName);

            // save child nodes
            foreach (var scheme in _schemes)
            {
                var schemeNode = settingsNode.OwnerDocument.CreateElement(MacroScheme.NODE_NAME);
                scheme.Save(schemeNode);
                settingsNode.AppendChild(schemeNode);
            }


            // save child nodes
            foreach (var m in _macros)
            {
                var macroNode = settingsNode.OwnerDocument.CreateElement(Macro.NODE_NAME);
                m.Save(macroNode);
                settingsNode.AppendChild(macroNode);
            }
        }

        public override void Validate(ValidationErrorCollection errors)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Returns the first scheme in list order whose name matches _activeSchemeName without
        /// regard to case. It returns null when none matches, including when Schemes is empty.
        /// </summary>
        public MacroScheme GetActiveScheme()
        {
            foreach (MacroScheme scheme in Schemes)
            {
                if (scheme.Name.ToLower() == _activeSchemeName.ToLower())
                {
                    return scheme;
                }
            }
            return null;
        }
    }
}
