using System;
using System.Collections.Generic;
using System.IO;

namespace ZaldaRo.Core
{
    /// <summary>
    /// Most recent first, one name a line in its file, at most maxFiles names.
    /// </summary>
    public class RecentFileList
    {
        private readonly string _filename;
        private readonly int _maxFiles;
        private readonly List<string> _files = new List<string>();

        public event EventHandler FileListChanged;

        public RecentFileList(string filename, int maxFiles)
        {
            _filename = filename;
            _maxFiles = maxFiles;
            if (File.Exists(filename))
            {
                foreach (string line in File.ReadAllLines(filename))
                {
                    if (line.Length > 0 && _files.Count < maxFiles)
                    {
                        _files.Add(line);
                    }
                }
            }
        }

        public string[] Filenames => _files.ToArray();

        /// <summary>
        /// Moves the file to the top of the list, dropping the oldest past the cap.
        /// </summary>
        public void TouchFile(string filename)
        {
            _files.RemoveAll(f => string.Equals(f, filename, StringComparison.OrdinalIgnoreCase));
            _files.Insert(0, filename);
            if (_files.Count > _maxFiles)
            {
                _files.RemoveRange(_maxFiles, _files.Count - _maxFiles);
            }
            FileListChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Save()
        {
            File.WriteAllLines(_filename, _files.ToArray());
        }
    }
}
