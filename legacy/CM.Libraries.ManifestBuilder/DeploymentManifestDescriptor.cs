/*
 * Holds the settings for a deployment manifest: where the application is deployed from, which
 * application manifest it points to, where the deployment web page and its template live, and how
 * and how often updates are checked. It only stores values. It adds no logic beyond what
 * ManifestDescriptor provides.
 */
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;

namespace CM.Libraries.ManifestBuilder
{
    public class DeploymentManifestDescriptor : ManifestDescriptor
    {
        public string DeploymentUrl
        {
            get;
            set;
        }

        public bool IncludeDeploymentUrl
        {
            get;
            set;
        }

        public bool RemoveDotAppFromIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Stored next to ApplicationManifest, so the path that the deployment manifest records for
        /// the application manifest can differ from where that file is found.
        /// </summary>
        public string RelativePathToAppManifest
        {
            get;
            set;
        }

        public string ApplicationManifest
        {
            get;
            set;
        }

        public string AdditionalManifestFilename
        {
            get;
            set;
        }

        public string DeploymentPageFile
        {
            get;
            set;
        }

        public string AdditionalDeploymentPageFile
        {
            get;
            set;
        }

        public string DeploymentPageTemplate
        {
            get;
            set;
        }

        public bool DisallowUrlActivation
        {
            get;
            set;
        }

        public bool InstallToMachine
        {
            get;
            set;
        }

        public bool TrustUrlParameters
        {
            get;
            set;
        }

        public bool UpdateEnabled
        {
            get;
            set;
        }

        public string MinimumRequiredVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Read together with UpdateUnit. For example, 7 with a unit of days means one check per
        /// week.
        /// </summary>
        public int UpdateInterval
        {
            get;
            set;
        }

        /// <summary>
        /// UpdateMode and UpdateUnit are the enums from the manifest utilities library, so their
        /// values can be assigned directly to that library's manifest objects.
        /// </summary>
        public UpdateMode UpdateMode
        {
            get;
            set;
        }

        public UpdateUnit UpdateUnit
        {
            get;
            set;
        }

        public string MinimumDotNetFramework
        {
            get;
            set;
        }
    }
}
