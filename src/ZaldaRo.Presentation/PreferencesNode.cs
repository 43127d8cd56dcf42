using System;
using System.Xml;
using ZaldaRo.Configuration;
using ZaldaRo.Core;

namespace ZaldaRo.Presentation
{
    /// <summary>
    /// The user's preferences, held in the preferences file. Setting any value fires
    /// ValuesChanged.
    /// </summary>
    public class PreferencesNode : SettingsNode
    {
        public const string NODE_NAME = "General";
        /// <summary>
        /// These strings are the attribute names in the preferences file. If one is renamed, files
        /// saved under the old name load the default for that value.
        /// </summary>
        private const string START_UP_ACTION_ATTRIBUTE = "StartUpAction";
        private const string AUTO_INSERT_DBG_MACRO_ATTRIBUTE = "AutoInsertDbgMacro";
        private const string OVERWRITE_MANIFESTS_ATTRIBUTE = "OverwriteManifests";
        private const string SHOW_PUBLISH_PAGE_ATTRIBUTE = "ShowPublishPage";
        private const string SHOW_OUTPUT_DIRECTORY_ATTRIBUTE = "ShowOutputDirectory";
        private const string CREATE_MISSING_DIRECTORIES_ATTRIBUTE = "CreateMissingDirectories";
        private const string SHOW_HELP_PANEL_ATTRIBUTE = "ShowHelpPanel";
        private const string START_MAXIMISED_ATTRIBUTE = "StartMaximised";

        /// <summary>
        /// Each field default must match the fallback passed for it in Load, so that a missing
        /// attribute and a new node give the same value.
        /// </summary>
        private StartUpAction _startUpAction = StartUpAction.NewProject;
        private bool _autoInsertDbgMacro = true;
        private bool _overwriteManifests = true;
        private bool _showPublishPage = true;
        private bool _showOutputDirectory = false;
        private bool _createMissingDirectories = true;
        private bool _showHelpPanel = true;
        private bool _startMaximised = false;

        public event EventHandler ValuesChanged;

        public PreferencesNode(SettingsFile file)
            : base(file)
        {
        }

        public override string NodeName
        {
            get { return NODE_NAME; }
        }

        /// <summary>
        /// Every setter calls this, even when the new value equals the old one, so handlers can run
        /// with nothing changed.
        /// </summary>
        private void OnValuesChanged()
        {
            if (ValuesChanged != null)
                ValuesChanged(this, new EventArgs());
        }

        public StartUpAction StartUpAction
        {
            get { return _startUpAction; }
            set { _startUpAction = value; OnValuesChanged(); }
        }

        public bool AutoInsertDbgMacro
        {
            get { return _autoInsertDbgMacro; }
            set { _autoInsertDbgMacro = value; OnValuesChanged(); }
        }

        public bool OverwriteManifests
        {
            get { return _overwriteManifests; }
            set { _overwriteManifests = value; OnValuesChanged(); }
        }

        public bool ShowPublishPage
        {
            get { return _showPublishPage; }
            set { _showPublishPage = value; OnValuesChanged(); }
        }

        public bool ShowOutputDirectory
        {
            get { return _showOutputDirectory; }
            set { _showOutputDirectory = value; OnValuesChanged(); }
        }

        public bool CreateMissingDirectories
        {
            get { return _createMissingDirectories; }
            set { _createMissingDirectories = value; OnValuesChanged(); }
        }

        public bool ShowHelpPanel
        {
            get { return _showHelpPanel; }
            set { _showHelpPanel = value; OnValuesChanged(); }
        }

        public bool StartMaximised
        {
            get { return _startMaximised; }
            set { _startMaximised = value; OnValuesChanged(); }
        }

        /// <summary>
        /// A missing or unreadable value keeps the default of a new node.
        /// </summary>
        public override void Load(XmlElement settingsNode)
        {
            // Load writes the fields directly rather than through the properties, so loading never
            // raises ValuesChanged.
            _startUpAction = LoadEnum(settingsNode, START_UP_ACTION_ATTRIBUTE, StartUpAction.NewProject);
            _autoInsertDbgMacro = LoadBoolean(settingsNode, AUTO_INSERT_DBG_MACRO_ATTRIBUTE, true);
            _overwriteManifests = LoadBoolean(settingsNode, OVERWRITE_MANIFESTS_ATTRIBUTE, true);
            _showPublishPage = LoadBoolean(settingsNode, SHOW_PUBLISH_PAGE_ATTRIBUTE, true);
            _showOutputDirectory = LoadBoolean(settingsNode, SHOW_OUTPUT_DIRECTORY_ATTRIBUTE, false);
            _createMissingDirectories = LoadBoolean(settingsNode, CREATE_MISSING_DIRECTORIES_ATTRIBUTE, true);
            _showHelpPanel = LoadBoolean(settingsNode, SHOW_HELP_PANEL_ATTRIBUTE, true);
            _startMaximised = LoadBoolean(settingsNode, START_MAXIMISED_ATTRIBUTE, false);
        }

        /// <summary>
        /// Every value is written, defaults included, so the saved file does not depend on the
        /// defaults in this class.
        /// </summary>
        public override void Save(XmlElement settingsNode)
        {
            SaveValue(settingsNode, START_UP_ACTION_ATTRIBUTE, _startUpAction);
            SaveValue(settingsNode, AUTO_INSERT_DBG_MACRO_ATTRIBUTE, _autoInsertDbgMacro);
            SaveValue(settingsNode, OVERWRITE_MANIFESTS_ATTRIBUTE, _overwriteManifests);
            SaveValue(settingsNode, SHOW_PUBLISH_PAGE_ATTRIBUTE, _showPublishPage);
            SaveValue(settingsNode, SHOW_OUTPUT_DIRECTORY_ATTRIBUTE, _showOutputDirectory);
            SaveValue(settingsNode, CREATE_MISSING_DIRECTORIES_ATTRIBUTE, _createMissingDirectories);
            SaveValue(settingsNode, SHOW_HELP_PANEL_ATTRIBUTE, _showHelpPanel);
            SaveValue(settingsNode, START_MAXIMISED_ATTRIBUTE, _startMaximised);
        }

        public override void Validate(ValidationErrorCollection errors)
        {
        }
    }
}
