using System;
using System.IO;

namespace ZaldaRo.Core
{
    public static class FileUtils
    {
        /// <summary>
        /// The folder is first moved aside, so its name is free again even when deleting some of
        /// its files fails.
        /// </summary>
        public static void RenameAndThenDeleteDirectoryAndContents(string dir)
        {
            string renamed = dir.TrimEnd(Path.DirectorySeparatorChar) + "." + Guid.NewGuid().ToString("N");
            Directory.Move(dir, renamed);
            DeleteDirectoryAndContents(renamed);
        }

        public static void CopyDirectory(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            }
            foreach (string dir in Directory.GetDirectories(source))
            {
                CopyDirectory(dir, Path.Combine(target, Path.GetFileName(dir)));
            }
        }

        /// <summary>
        /// Read-only files are made writable first, so they are deleted too.
        /// </summary>
        public static void DeleteDirectoryAndContents(string dir)
        {
            foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
            {
                File.SetAttributes(file, FileAttributes.Normal);
            }
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Example: from C:\out to C:\out\1.0\App.exe.manifest gives 1.0\App.exe.manifest.
        /// </summary>
        public static string RelativePathTo(string fromDirectory, string toPath)
        {
            var from = new Uri(Path.GetFullPath(fromDirectory).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            var relative = from.MakeRelativeUri(new Uri(Path.GetFullPath(toPath)));
            return Uri.UnescapeDataString(relative.ToString()).Replace('/', Path.DirectorySeparatorChar);
        }
    }
}
