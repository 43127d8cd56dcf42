/*
 * Holds one file's resolved settings as a mutable record: a rule name, a file path, a download
 * group, an install directory, a FileType from ZaldaRo.Core and a not-assembly flag. Each property
 * is a plain get/set pair over a backing field, with no validation or side effects.
 */
using ZaldaRo.Core;

namespace ZaldaRo.ManifestBuilder
{
    public class ResolvedFileReference
    {
        /// <summary>
        /// The string fields start as empty strings, so a new instance returns "" rather than null
        /// until a caller assigns null.
        /// </summary>
        private string _ruleName = "";
        private string _file = "";
        private string _downloadGroup = "";
        private string _installDirectory = "";
        /// <summary>
        /// Until set, this holds the default value of its type and NotAssembly is false.
        /// </summary>
        private FileType _fileType;
        private bool _notAssembly;

        #region public properties
        public string RuleName
        {
            get
            {
                return _ruleName;
            }
            set
            {
                _ruleName = value;
            }
        }

        public string File
        {
            get
            {
                return _file;
            }
            set
            {
                _file = value;
            }
        }

        public string DownloadGroup
        {
            get
            {
                return _downloadGroup;
            }
            set
            {
                _downloadGroup = value;
            }
        }

        public string InstallDirectory
        {
            get
            {
                return _installDirectory;
            }
            set
            {
                _installDirectory = value;
            }
        }

        public FileType FileType
        {
            get
            {
                return _fileType;
            }
            set
            {
                _fileType = value;
            }
        }

        public bool NotAssembly
        {
            get
            {
                return _notAssembly;
            }
            set
            {
                _notAssembly = value;
            }
        }
        #endregion
    }
}
