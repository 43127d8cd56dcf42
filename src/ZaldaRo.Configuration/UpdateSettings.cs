/*
 * Keeps the update-checking options stored as attributes of the UpdateSettings element. These
 * cover whether updates are enabled, how often and in what unit to check, foreground and
 * always-check switches, and a minimum version with flags to enforce it or the latest version.
 * Load reads each attribute through the SettingsNode helpers and falls back to a default when the
 * text is missing or does not convert. Save writes every value back with ToString, and the minimum
 * version is stored as the text form of a WildCardVersion.
 */
using System;
using System.Xml;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;
using ZaldaRo.Core;

namespace ZaldaRo.Configuration
{
    /// <summary>
    /// Defines the settings within the updateSettings node in a 
    /// zaldaro.config file.
    /// </summary>
    public class UpdateSettings : SettingsNode
    {
        public const string NODE_NAME = "UpdateSettings";
        private const string MINIMUM_VERSION_ATTRIBUTE = "MinimumVersion";
        private const string ENFORCE_MINIMUM_VERSION_ATTRIBUTE = "EnforceMinimumVersion";
        private bool _enforceMinimumVersion;
        private const string ENFORCE_LATEST_VERSION_ATTRIBUTE = "EnforceLatestVersion";
        private bool _enforceLatestVersion;
        private const string UPDATES_ENABLED_ATTRIBUTE = "UpdatesEnabled";
        private const string UPDATE_INTERVAL_ATTRIBUTE = "UpdateInterval";
        /// <summary>
        /// Starts at 0, and Load also falls back to 0, so a file without a usable UpdateInterval
        /// gives an interval of zero.
        /// </summary>
        private int _updateInterval;
        private const string UPDATE_INTERVAL_UNIT_ATTRIBUTE = "UpdateIntervalUnit";
        private const string FOREGROUND_UPDATES_ATTRIBUTE = "ForegroundUpdates";
        private const string ALWAYS_CHECK_UPDATES_ATTRIBUTE = "AlwaysCheckForUpdates";

        public UpdateSettings(SettingsFile file)
            : base(file)
        {
        }

        public override string NodeName
        {
            get { return NODE_NAME; }
        }

        /// <summary>
        /// Save calls ToString on this value, so it must not be null when the file is saved.
        /// </summary>
        private WildCardVersion _minimumVersion = new WildCardVersion(1, 0, 0, 0);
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

        private bool _updatesEnabled = true;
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

        private UpdateUnit _updateIntervalUnit = UpdateUnit.Days;
        public UpdateUnit UpdateIntervalUnit
        {
            get { return _updateIntervalUnit; }
            set { _updateIntervalUnit = value; }
        }

        private bool _foregroundUpdates = true;
        public bool ForegroundUpdates
        {
            get { return _foregroundUpdates; }
            set { _foregroundUpdates = value; }
        }

        private bool _alwaysCheckForUpdates = true;
        public bool AlwaysCheckForUpdates
        {
            get { return _alwaysCheckForUpdates; }
            set { _alwaysCheckForUpdates = value; }
        }

        /// <summary>
        /// Missing or malformed values take the defaults given here and never throw. MinimumVersion
        /// text that is present is passed on as it is.
        /// </summary>
        public override void Load(XmlElement settingsNode)
        {
            _alwaysCheckForUpdates = LoadBoolean(settingsNode, ALWAYS_CHECK_UPDATES_ATTRIBUTE, true);
            _enforceMinimumVersion = LoadBoolean(settingsNode, ENFORCE_MINIMUM_VERSION_ATTRIBUTE, false);
            _enforceLatestVersion = LoadBoolean(settingsNode, ENFORCE_LATEST_VERSION_ATTRIBUTE, false);
            _foregroundUpdates = LoadBoolean(settingsNode, FOREGROUND_UPDATES_ATTRIBUTE, true);
            // An absent attribute gives 1.0.0.0, the version a new WildCardVersion has.
            _minimumVersion = new WildCardVersion(LoadString(settingsNode, MINIMUM_VERSION_ATTRIBUTE, "1.0.0.0"));
            // Convert.ToInt32 throws on empty text and on values outside the Int32 range, and both
            // cases take the fallback: "15" loads 15, while "" or "99999999999" loads 0.
            _updateInterval = LoadInteger(settingsNode, UPDATE_INTERVAL_ATTRIBUTE, 0);
            // Enum.Parse runs case-insensitively, so "weeks" and "Weeks" both load; empty or
            // unparsable text gives Days.
            _updateIntervalUnit = LoadEnum<UpdateUnit>(settingsNode, UPDATE_INTERVAL_UNIT_ATTRIBUTE, UpdateUnit.Days);
            _updatesEnabled = LoadBoolean(settingsNode, UPDATES_ENABLED_ATTRIBUTE, true);
        }

        /// <summary>
        /// ToString writes each boolean as True or False, which Convert.ToBoolean in Load reads
        /// back.
        /// </summary>
        public override void Save(XmlElement settingsNode)
        {
            SaveValue(settingsNode, ALWAYS_CHECK_UPDATES_ATTRIBUTE, _alwaysCheckForUpdates);
            SaveValue(settingsNode, ENFORCE_MINIMUM_VERSION_ATTRIBUTE, _enforceMinimumVersion);
            SaveValue(settingsNode, ENFORCE_LATEST_VERSION_ATTRIBUTE, _enforceLatestVersion);
            SaveValue(settingsNode, FOREGROUND_UPDATES_ATTRIBUTE, _foregroundUpdates);
            // The text from WildCardVersion's ToString is what the next Load passes to the string
            // constructor.
            SaveValue(settingsNode, MINIMUM_VERSION_ATTRIBUTE, _minimumVersion);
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
