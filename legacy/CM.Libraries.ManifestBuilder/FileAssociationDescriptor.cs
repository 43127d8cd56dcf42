using ZaldaRo.Configuration;

namespace CM.Libraries.ManifestBuilder
{
    /// <summary>
    /// Pairs a configured file association with the icon that Build adds to the manifest for it.
    /// </summary>
    public class FileAssociationDescriptor
    {
        public FileAssociationDescriptor(FileAssociation fileAssociation)
        {
            FileAssociation = fileAssociation;
        }

        /// <summary>
        /// Build reads Description, ProgId and FileExtension from this. An extension without a
        /// leading dot gets one added.
        /// </summary>
        public FileAssociation FileAssociation
        {
            get;
            set;
        }

        /// <summary>
        /// Orginal file name of an ico file displayed for each document.
        /// </summary>
        public string IconFileSource
        {
            // Must sit under the build directory, because its target path is made relative to it.
            get;
            set;
        }

        /// <summary>
        /// file name of an ico file displayed for each document.
        /// </summary>
        public string IconFileTarget
        {
            get;
            set;
        }
    }
}
