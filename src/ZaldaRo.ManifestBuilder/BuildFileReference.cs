/*
 * Describes one file to be deployed: where it comes from, where it goes under the build directory,
 * its download group, its file type and whether it may be probed as an assembly.
 */
using ZaldaRo.Core;

namespace ZaldaRo.ManifestBuilder
{
    public class BuildFileReference
    {
        /// <summary>
        /// The strings start as empty rather than null, so DownloadGroup is empty unless set, which
        /// the builder treats as no group.
        /// </summary>
        private string _sourceFile = "";
        private string _targetFile = "";
        private string _downloadGroup = "";
        private FileType _fileType;
        private bool _notAssembly;

        public string SourceFile
        {
            get { return _sourceFile; }
            set { _sourceFile = value; }
        }

        public string TargetFile
        {
            get { return _targetFile; }
            set { _targetFile = value; }
        }

        public string DownloadGroup
        {
            get { return _downloadGroup; }
            set { _downloadGroup = value; }
        }

        public FileType FileType
        {
            get { return _fileType; }
            set { _fileType = value; }
        }

        public bool NotAssembly
        {
            get { return _notAssembly; }
            set { _notAssembly = value; }
        }
    }
}
