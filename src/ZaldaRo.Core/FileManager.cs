/*
 * Turns each SpecialFiles value into a full path inside a folder named by Constants.APP_NAME under
 * the user's application data folder. The folder is created on every call, so the returned path
 * can be written to at once.
 */
using System;
using System.IO;

namespace ZaldaRo.Core
{
    /// <summary>
    /// The program's own files live in a ZaldaRo folder under the user's application data folder,
    /// which is created on first use.
    /// </summary>
    public static class FileManager
    {
        public static string GetSpecialFilename(SpecialFiles file)
        {
            string dir = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData,
                    Environment.SpecialFolderOption.Create),
                Constants.APP_NAME);
            // CreateDirectory does nothing when the folder already exists, so repeating it on each
            // lookup is harmless.
            Directory.CreateDirectory(dir);

            // CollectedDataModel has the same value as ConfigurationFile, so it takes the
            // ConfigurationFile case.
            switch (file)
            {
                case SpecialFiles.PreferencesFile:
                    return Path.Combine(dir, "Preferences.xml");
                case SpecialFiles.RecentProjects:
                    return Path.Combine(dir, "RecentProjects.txt");
                case SpecialFiles.ExceptionsLog:
                    return Path.Combine(dir, "Exceptions.log");
                case SpecialFiles.CrashDump:
                    return Path.Combine(dir, "CrashDump.txt");
                case SpecialFiles.ConfigurationFile:
                    return Path.Combine(dir, ProductInfo.CDM_FILE);
                // The temporary and backup names only add suffixes: a configuration file named X
                // gives X.tmp, X.bak and X.bak.tmp, all in the same folder.
                case SpecialFiles.TemporaryConfigurationFile:
                    return Path.Combine(dir, ProductInfo.CDM_FILE + ".tmp");
                case SpecialFiles.BackupConfigurationFile:
                    return Path.Combine(dir, ProductInfo.CDM_FILE + ".bak");
                case SpecialFiles.TemporaryBackupConfigurationFile:
                    return Path.Combine(dir, ProductInfo.CDM_FILE + ".bak.tmp");
                // Reached by a value that is not a named member, such as an integer cast to the
                // enum.
                default:
                    throw new NotSupportedException(file.ToString());
            }
        }
    }
}
