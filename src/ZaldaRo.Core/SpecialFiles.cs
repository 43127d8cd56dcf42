namespace ZaldaRo.Core
{
    /// <summary>
    /// Files of the program that FileManager places. CollectedDataModel is the licence data file
    /// under the name the command-line builder uses.
    /// </summary>
    public enum SpecialFiles
    {
        PreferencesFile,
        RecentProjects,
        ExceptionsLog,
        CrashDump,
        ConfigurationFile,
        CollectedDataModel = ConfigurationFile,
        TemporaryConfigurationFile,
        BackupConfigurationFile,
        TemporaryBackupConfigurationFile
    }
}
