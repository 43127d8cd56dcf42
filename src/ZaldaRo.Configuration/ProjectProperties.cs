/*
 * Holds the project-level options stored as attributes of the ProjectProperties element: the build
 * flavour, processor and culture strings, and several on/off switches. SettingsFile.Load hands the
 * matching element to Load, which reads each attribute by name and falls back to a default value.
 * SettingsFile.Save creates a fresh element, and Save writes each value back into it as text. The
 * field initializers match the Load fallbacks for every setting except DebugOrRelease, so a file
 * without this element leaves the object at its initial values.
 */
using System;
using System.Xml;
using ZaldaRo.Core;

namespace ZaldaRo.Configuration
{
    /// <summary>
    /// Defines the project-specific settings within the zaldaro.config file.
    /// </summary>
    public class ProjectProperties : SettingsNode
    {
        /// <summary>
        /// NodeName returns this, and SettingsFile uses it both as the dictionary key for this node
        /// and as the child element name it matches on load and creates on save.
        /// </summary>
        public const string NODE_NAME = "ProjectProperties";
        private const string DEBUG_OR_RELEASE_ATTRIBUTE = "DebugOrRelease";
        private const string REPLACE_MACROS_IN_CONFIG_FILE_ATTRIBUTE = "ReplaceMacrosInConfig";
        private const string DETECT_PROCESSOR_ATTRIBUTE = "DetectProcessor";
        private const string PROCESSOR_ATTRIBUTE = "Processor";
        private const string CULTURE_ATTRIBUTE = "Culture";
        private const string USE_DOT_DEPLOY_EXT_ATTRIBUTE = "UseDotDeployExt";
        private const string USE_RELATIVE_PATHS_ATTRIBUTE = "UseRelativePaths";
        private const string IGNORE_WARNINGS_ATTRIBUTE = "IgnoreWarnings";
        private bool _ignoreWarnings;

        public ProjectProperties(SettingsFile file)
            : base(file)
        {
        }

        public override string NodeName
        {
            get { return NODE_NAME; }
        }

        /// <summary>
        /// This field has no initializer, so until Load runs it holds the enum's zero value; Load
        /// itself falls back to Release when the attribute is missing or does not parse.
        /// </summary>
        private DebugOrRelease _debugOrRelease;
        public DebugOrRelease DebugOrRelease
        {
            get { return _debugOrRelease; }
            set { _debugOrRelease = value; }
        }

        private bool _replaceMacrosInConfigFile = true;
        public bool ReplaceMacrosInConfigFile
        {
            get { return _replaceMacrosInConfigFile; }
            set { _replaceMacrosInConfigFile = value; }
        }

        private bool _detectProcessor = true;
        public bool DetectProcessor
        {
            get { return _detectProcessor; }
            set { _detectProcessor = value; }
        }

        /// <summary>
        /// LoadString treats an empty attribute like a missing one, so a Processor saved as an
        /// empty string comes back as "msil" on the next load; Culture behaves the same way with
        /// "neutral".
        /// </summary>
        private string _processor = "msil";
        public string Processor
        {
            get { return _processor; }
            set { _processor = value; }
        }

        private string _culture = "neutral";
        public string Culture
        {
            get { return _culture; }
            set { _culture = value; }
        }


        private bool _useDotDeployExt = true;
        public bool UseDotDeployExt
        {
            get { return _useDotDeployExt; }
            set { _useDotDeployExt = value; }
        }


        private bool _useRelativePaths = true;
        public bool UseRelativePaths
        {
            get { return _useRelativePaths; }
            set { _useRelativePaths = value; }
        }

        public bool IgnoreWarnings
        {
            get { return _ignoreWarnings; }
            set { _ignoreWarnings = value; }
        }

        /// <summary>
        /// Attributes are looked up by name, so their order here and in the file does not matter.
        /// Convert.ToBoolean accepts True or False in any letter case. An absent attribute reads as
        /// an empty string, fails to convert and takes the fallback, and so does text such as
        /// "yes".
        /// </summary>
        public override void Load(XmlElement settingsNode)
        {
            _useRelativePaths = LoadBoolean(settingsNode, USE_RELATIVE_PATHS_ATTRIBUTE, true);
            _useDotDeployExt = LoadBoolean(settingsNode, USE_DOT_DEPLOY_EXT_ATTRIBUTE, true);
            _culture = LoadString(settingsNode, CULTURE_ATTRIBUTE, "neutral");
            _processor = LoadString(settingsNode, PROCESSOR_ATTRIBUTE, "msil");
            _detectProcessor = LoadBoolean(settingsNode, DETECT_PROCESSOR_ATTRIBUTE, true);
            _debugOrRelease = LoadEnum<DebugOrRelease>(settingsNode, DEBUG_OR_RELEASE_ATTRIBUTE, ZaldaRo.Core.DebugOrRelease.Release);
            _ignoreWarnings = LoadBoolean(settingsNode, IGNORE_WARNINGS_ATTRIBUTE, false);
            _replaceMacrosInConfigFile = LoadBoolean(settingsNode, REPLACE_MACROS_IN_CONFIG_FILE_ATTRIBUTE, true);
        }

        /// <summary>
        /// ToString turns booleans into "True" or "False" and the enum into its member name, and
        /// Load reads both back; the attributes are written in the order of these calls.
        /// </summary>
        public override void Save(XmlElement settingsNode)
        {
            SaveValue(settingsNode, USE_RELATIVE_PATHS_ATTRIBUTE, _useRelativePaths);
            SaveValue(settingsNode, USE_DOT_DEPLOY_EXT_ATTRIBUTE, _useDotDeployExt);
            SaveValue(settingsNode, DEBUG_OR_RELEASE_ATTRIBUTE, _debugOrRelease);
            SaveString(settingsNode, CULTURE_ATTRIBUTE, _culture);
            SaveString(settingsNode, PROCESSOR_ATTRIBUTE, _processor);
            SaveValue(settingsNode, DETECT_PROCESSOR_ATTRIBUTE, _detectProcessor);
            SaveValue(settingsNode, IGNORE_WARNINGS_ATTRIBUTE, _ignoreWarnings);
            SaveValue(settingsNode, REPLACE_MACROS_IN_CONFIG_FILE_ATTRIBUTE, _replaceMacrosInConfigFile);
        }

        public override void Validate(ValidationErrorCollection errors)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
    }
}
