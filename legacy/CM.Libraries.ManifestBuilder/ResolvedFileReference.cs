/*
 * A mutable record describing one resolved file reference. Each property reads or writes its
 * backing field directly, with no validation, so any value assigned, including null, is stored as
 * given.
 */
using System.IO;
using System.Linq;
using ZaldaRo.Libraries.Core;

namespace CM.Libraries.ManifestBuilder {
    /// <summary>
    /// This is the exposed 'data record' for each of the resolved file
    /// references that we get from the .targets tasks.
    /// </summary>
    public class ResolvedFileReference {
        /// <summary>
        /// The string fields start as empty strings rather than null, so a new record reads empty
        /// strings until they are set.
        /// </summary>
        private string _ruleName = "";
        private string _file = "";
        private string _downloadGroup = "";
        private string _installDirectory = "";
        /// <summary>
        /// This field has no initializer, so it holds the default value of its type until assigned.
        /// </summary>
        private FileType _fileType;
        private bool _notAssembly = false;

        public string RuleName {
            get { return _ruleName; }
            set { _ruleName = value; }
        }

        public string File {
            get { return _file; }
            set { _file = value; }
        }


        public string DownloadGroup {
            get { return _downloadGroup; }
            set { _downloadGroup = value; }
        }

        public string InstallDirectory {
            get { return _installDirectory; }
            set { _installDirectory = value; }
        }

        public FileType FileType {
            get { return _fileType; }
            set { _fileType = value; }
        }

        public bool NotAssembly {
            get { return _notAssembly; }
            set { _notAssembly = value; }
        }

    }
}
