using System;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;
using System.Security;

namespace CM.Libraries.ManifestBuilder
{
    /// <summary>
    /// Settings shared by application and deployment manifests.
    /// </summary>
    public abstract class ManifestDescriptor
    {
        /// <summary>
        /// By default manifests are signed, and the identity uses neutral culture and msil
        /// architecture.
        /// </summary>
        protected ManifestDescriptor()
        {
            SignManifests = true;
            Culture = "neutral";
            ProcessorArchitecture = "msil";
        }

        /// <summary>
        /// The publisher of the application.
        /// </summary>
        public string Publisher
        {
            get;
            set;
        }

        /// <summary>
        /// The name of the application.
        /// </summary>
        public string ApplicationName
        {
            get;
            set;
        }

        /// <summary>
        /// The suite this application belongs to.
        /// </summary>
        public string SuiteName
        {
            get;
            set;
        }

        /// <summary>
        /// The version of the application.
        /// </summary>
        public string ProductVersion
        {
            get;
            set;
        }

        /// <summary>
        /// The output directory for manifests.
        /// </summary>
        public string BuildDirectory
        {
            // Target paths must start with this directory, or building throws.
            get;
            set;
        }

        /// <summary>
        /// The name to use for the application manifest.
        /// </summary>
        public string ManifestFilename
        {
            // Required by validation and treated as relative to BuildDirectory.
            get;
            set;
        }

        /// <summary>
        /// Indicates whether a desktop link should be created for the application.
        /// </summary>
        public bool CreateDesktopShortcut
        {
            get;
            set;
        }

        /// <summary>
        /// The description of the application
        /// </summary>
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates whether the manifests should be signed.
        /// </summary>
        public bool SignManifests
        {
            get;
            set;
        }

        /// <summary>
        /// The location of the certificate file used to sign the manifests.
        /// </summary>
        public string SigningCertificateFile
        {
            get;
            set;
        }

        /// <summary>
        /// Passed when opening the signing certificate file.
        /// </summary>
        public SecureString SigningCertificatePwd
        {
            get;
            set;
        }

        /// <summary>
        /// Null means signing without a timestamp server.
        /// </summary>
        public Uri SigningCertificateTimestamp
        {
            get;
            set;
        }

        public string Culture
        {
            get;
            set;
        }

        public string ProcessorArchitecture
        {
            get;
            set;
        }

        /// <summary>
        /// Required by validation.
        /// </summary>
        public string PublishDirectory
        {
            get;
            set;
        }

        /// <summary>
        /// When true, the existing manifest is looked up under its name with ".deploy" appended.
        /// </summary>
        public bool UseDotDeploy
        {
            get;
            set;
        }

        /// <summary>
        /// When true, warnings alone don't stop the build. Errors always do.
        /// </summary>
        public bool IgnoreWarnings
        {
            get;
            set;
        }

        public string SupportUrl
        {
            get;
            set;
        }

        public string ErrorUrl
        {
            get;
            set;
        }
    }
}
