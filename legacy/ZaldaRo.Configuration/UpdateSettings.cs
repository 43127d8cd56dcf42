/*
 * Holds a project's automatic-update options and maps each one to an attribute of one XML element.
 * Load assigns all eight fields from attributes and Save writes all eight back. The minimum
 * version is held as a WildCardVersion but stored in its string form. The interval unit uses
 * UpdateUnit from the MSBuild ClickOnce manifest utilities and is read and written through the
 * inherited enum helpers.
 */
using System;
using System.Xml;
using ZaldaRo.Libraries.Core;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;
using BrisaLin.Core;

namespace ZaldaRo.Configuration
{
    public class UpdateSettings : SettingsNode
    {
        public const string NODE_NAME = "UpdateSettings";

        private const string MINIMUM_VERSION_ATTRIBUTE = "MinimumVersion";
        private const string ENFORCE_MINIMUM_VERSION_ATTRIBUTE = "EnforceMinimumVersion";
        private const string ENFORCE_LATEST_VERSION_ATTRIBUTE = "EnforceLatestVersion";
        private const string UPDATES_ENABLED_ATTRIBUTE = "UpdatesEnabled";
        private const string UPDATE_INTERVAL_ATTRIBUTE = "UpdateInterval";
        private const string UPDATE_INTERVAL_UNIT_ATTRIBUTE = "UpdateIntervalUnit";
        private const string FOREGROUND_UPDATES_ATTRIBUTE = "ForegroundUpdates";
        private const string ALWAYS_CHECK_UPDATES_ATTRIBUTE = "AlwaysCheckForUpdates";

        private bool _enforceMinimumVersion, _enforceLatestVersion;
        /// <summary>
        /// Zero on a new node, which is also the value Load passes to LoadInteger. The interval is
        /// measured in _updateIntervalUnit.
        /// </summary>
        private int _updateInterval;

        private WildCardVersion _minimumVersion = new WildCardVersion(1, 0, 0, 0);
        private bool _updatesEnabled = true;
        /// <summary>
        /// Days, which is also the value Load passes to LoadEnum for this attribute.
        /// </summary>
        private UpdateUnit _updateIntervalUnit = UpdateUnit.Days;
        private bool _foregroundUpdates = true;
        private bool _alwaysCheckForUpdates = true;

        public UpdateSettings(SettingsFile file) : base(file) { }

        public override string NodeName
        {
            get { return NODE_NAME; }
        }

        public WildCardVersion MinimumVersion
        {
            get { return _minimumVersion; }
            set { _minimumVersion = value; }
        }
        public bool EnforceMinimumVersion
        {
            get { return _enforceMinimumVersion; }
            set { _enforceMinimumVersion = value; }
        }
        public bool EnforceLatestVersion
        {
            get { return _enforceLatestVersion; }
            set { _enforceLatestVersion = value; }
        }

        public bool UpdatesEnabled
        {
            get { return _updatesEnabled; }
            set { _updatesEnabled = value; }
        }
        public int UpdateInterval
        {
            get { return _updateInterval; }
            set { _updateInterval = value; }
        }
        public UpdateUnit UpdateIntervalUnit
        {
            get { return _updateIntervalUnit; }
            set { _updateIntervalUnit = value; }
        }
        public bool ForegroundUpdates
        {
            get { return _foregroundUpdates; }
            set { _foregroundUpdates = value; }
        }
        public bool AlwaysCheckForUpdates
        {
            get { return _alwaysCheckForUpdates; }
            set { _alwaysCheckForUpdates = value; }
        }

        public override void Load(XmlElement settingsNode)
        {
            _alwaysCheckForUpdates = LoadBoolean(settingsNode, ALWAYS_CHECK_UPDATES_ATTRIBUTE, true);
            _enforceMinimumVersion = LoadBoolean(settingsNode, ENFORCE_MINIMUM_VERSION_ATTRIBUTE, false);
            _enforceLatestVersion = LoadBoolean(settingsNode, ENFORCE_LATEST_VERSION_ATTRIBUTE, false);
            _foregroundUpdates = LoadBoolean(settingsNode, FOREGROUND_UPDATES_ATTRIBUTE, true);
            // The attribute is read as text and parsed by WildCardVersion's string constructor.
            // Save writes it back with ToString, so the two forms must round-trip.
            _minimumVersion = new WildCardVersion(LoadString(settingsNode, MINIMUM_VERSION_ATTRIBUTE, "1.0.0.0"));
            _updateInterval = LoadInteger(settingsNode, UPDATE_INTERVAL_ATTRIBUTE, 0);
            _updateIntervalUnit = LoadEnum(settingsNode, UPDATE_INTERVAL_UNIT_ATTRIBUTE, UpdateUnit.Days);
            _updatesEnabled = LoadBoolean(settingsNode, UPDATES_ENABLED_ATTRIBUTE, true);
        }

        public override void Save(XmlElement settingsNode)
        {
            // Writes the same eight attributes that Load reads. A new setting needs a line in both
            // methods using the same attribute constant, or it will not survive a save and reload.
            SaveValue(settingsNode, ALWAYS_CHECK_UPDATES_ATTRIBUTE, _alwaysCheckForUpdates);
            SaveValue(settingsNode, ENFORCE_MINIMUM_VERSION_ATTRIBUTE, _enforceMinimumVersion);
            SaveValue(settingsNode, ENFORCE_LATEST_VERSION_ATTRIBUTE, _enforceLatestVersion);
            SaveValue(settingsNode, FOREGROUND_UPDATES_ATTRIBUTE, _foregroundUpdates);
            SaveValue(settingsNode, MINIMUM_VERSION_ATTRIBUTE, _minimumVersion.ToString());
            SaveValue(settingsNode, UPDATE_INTERVAL_ATTRIBUTE, _updateInterval);
            SaveValue(settingsNode, UPDATE_INTERVAL_UNIT_ATTRIBUTE, _updateIntervalUnit);
            SaveValue(settingsNode, UPDATES_ENABLED_ATTRIBUTE, _updatesEnabled);
        }

        public override void Validate(ValidationErrorCollection errors)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
