/*
 * Holds project build options as a settings node stored in one ProjectProperties element: debug or
 * release, processor and culture, deploy extension, relative paths, and warning and macro
 * handling. Each of the eight fields has a plain property and one attribute. Load reads every one
 * back with a third argument equal to the field's initial value, and Save writes them under the
 * same names.
 */
using System;
using System.Xml;
using BrisaLin.Core;
using ZaldaRo.Libraries.Core;


namespace ZaldaRo.Configuration
{
    public class ProjectProperties : SettingsNode
    {
        public const string NODE_NAME = "ProjectProperties";

        /// <summary>
        /// Only the string "DebugOrRelease" is written to the file, so renaming the constant does
        /// not change the file format.
        /// </summary>
        private const string DEBUG_OR_RELEASE_ATTRIBUTE = "DebugOrRelease";
        private const string REPLACE_MACROS_IN_CONFIG_FILE_ATTRIBUTE = "ReplaceMacrosInConfig";
        private const string DETECT_PROCESSOR_ATTRIBUTE = "DetectProcessor";
        private const string PROCESSOR_ATTRIBUTE = "Processor";
        private const string CULTURE_ATTRIBUTE = "Culture";
        private const string USE_DOT_DEPLOY_EXT_ATTRIBUTE = "UseDotDeployExt";
        private const string USE_RELATIVE_PATHS_ATTRIBUTE = "UseRelativePaths";
        private const string IGNORE_WARNINGS_ATTRIBUTE = "IgnoreWarnings";

        /// <summary>
        /// These are the initial values for a node built in code. Each is repeated as the third
        /// argument in Load, so changing a default means updating both places.
        /// </summary>
        private DebugOrRelease _debugOrRelease = DebugOrRelease.Debug;
        private bool _ignoreWarnings = false;
        private bool _replaceMacrosInConfigFile = true;
        private bool _detectProcessor = true;
        /// <summary>
        /// "msil" and "neutral" are plain strings with no check against allowed values, and the
        /// setters accept any string.
        /// </summary>
        private string _processor = "msil";
        private string _culture = "neutral";
        private bool _useDotDeployExt = true;
        private bool _useRelativePaths = true;
        
        public ProjectProperties(SettingsFile file)
            : base(file)
        {
        }

        public override string NodeName
        {
            get
            {
                return NODE_NAME;
            }
        }

        /// <summary>
        /// The property shares its name with the DebugOrRelease type. In a type position the name
        /// still resolves to the enum, which Load's LoadEnum&lt;DebugOrRelease&gt; call relies on.
        /// </summary>
        public DebugOrRelease DebugOrRelease
        {
            get { return _debugOrRelease; }
            set { _debugOrRelease = value; }
        }

        public bool ReplaceMacrosInConfigFile
        {
            get { return _replaceMacrosInConfigFile; }
            set { _replaceMacrosInConfigFile = value; }
        }

        public bool DetectProcessor
        {
            get { return _detectProcessor; }
            set { _detectProcessor = value; }
        }

        public string Processor
        {
            get { return _processor; }
            set { _processor = value; }
        }

        public string Culture
        {
            get { return _culture; }
            set { _culture = value; }
        }

        public bool UseDotDeployExt
        {
            get { return _useDotDeployExt; }
            set { _useDotDeployExt = value; }
        }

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
        
    #region SettingsNode Members

        /// <summary>
        /// IgnoreWarnings is the only boolean given false as its third argument, and every other
        /// boolean gets true, in line with its initialiser. The enum goes through LoadEnum with
        /// Debug.
        /// </summary>
        public override void Load(System.Xml.XmlElement settingsNode)
        {
            _useRelativePaths = LoadBoolean(settingsNode, USE_RELATIVE_PATHS_ATTRIBUTE, true);
            _useDotDeployExt = LoadBoolean(settingsNode, USE_DOT_DEPLOY_EXT_ATTRIBUTE, true);
            _culture = LoadString(settingsNode, CULTURE_ATTRIBUTE, "neutral");
            _processor = LoadString(settingsNode, PROCESSOR_ATTRIBUTE, "msil");
            _detectProcessor = LoadBoolean(settingsNode, DETECT_PROCESSOR_ATTRIBUTE, true);
            _debugOrRelease = LoadEnum<DebugOrRelease>(settingsNode, DEBUG_OR_RELEASE_ATTRIBUTE, DebugOrRelease.Debug);
            _ignoreWarnings = LoadBoolean(settingsNode, IGNORE_WARNINGS_ATTRIBUTE, false);
            _replaceMacrosInConfigFile = LoadBoolean(settingsNode, REPLACE_MACROS_IN_CONFIG_FILE_ATTRIBUTE, true);
        }

        /// <summary>
        /// Booleans and the enum go through SaveValue and the two free-text settings through
        /// SaveString. No path helper is used here, unlike the file-based nodes.
        /// </summary>
        public override void Save(System.Xml.XmlElement settingsNode)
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
            throw new Exception("The method or operation is not implemented.");
        }
    #endregion
    }
}
