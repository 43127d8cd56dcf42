/*
 * Describes one file to deploy: where it is now, where it goes under the build directory, an
 * optional download group, its file type and a flag that stops it from being probed as an
 * assembly. The string fields start as "" rather than null.
 */
using ZaldaRo.Libraries.Core;

namespace CM.Libraries.ManifestBuilder
{
    public class BuildFileReference
    {
        private string _sourceFile = "";
        private string _targetFile = "";
        /// <summary>
        /// An empty group means the file is required. ApplicationManifestBuilder makes it optional
        /// only when this is non-empty.
        /// </summary>
        private string _downloadGroup = "";
        /// <summary>
        /// Left at the enum's default value unless set. Only FileType.Data marks a file reference
        /// as a data file.
        /// </summary>
        private FileType _fileType;
        private bool _notAssembly = false;

        public string SourceFile
        {
            get
            {
                return _sourceFile;
            }
            set
            {
                _sourceFile = value;
            }
        }

        public string TargetFile
        {
            get
            {
                return _targetFile;
            }
            set
            {
                _targetFile = value;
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

        /// <summary>
        /// When true, AddBuildFileReference puts the file in the standard-file list without probing
        /// it for an assembly or manifest identity.
        /// </summary>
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
    }
}
