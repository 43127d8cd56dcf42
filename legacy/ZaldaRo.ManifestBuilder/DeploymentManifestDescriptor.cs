/*
 * Holds the settings for a deployment manifest and its publish page, on top of the
 * ManifestDescriptor base. They cover publisher and support details, URLs, the application
 * manifest it points to, page file names and template, activation and install options, and update
 * policy. Each property is a plain get/set over its own field with no checks or side effects, so
 * any value, null or empty included, is stored as given. DeploymentPagePublisher reads the page
 * template, page file names and DeploymentUrl from it.
 */
using BrisaLin.Core;
using System.Xml.Serialization;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;
using BrisaLin.Core.GUI;
using ZaldaRo.Configuration;

namespace ZaldaRo.ManifestBuilder
{
    /// <summary>
    /// The fields start at their defaults: null for strings except MinimumDotNetFramework, false
    /// for flags, 0 for UpdateInterval and the zero value of each enum.
    /// </summary>
    public class DeploymentManifestDescriptor : ManifestDescriptor
    {
        private string _companyName;
        private string _supportUrl;
        private string _errorUrl;
        private string _deploymentUrl;
        private bool _includeDeploymentUrl;
        private string _relativePathToAppManifest;
        private string _applicationManifest;
        private string _additionalManifestFilename;
        private string _deploymentPageFile;
        private string _additionalDeploymentPageFile;
        private string _deploymentPageTemplate;
        private bool _disallowUrlActivation;
        private bool _installToMachine;
        private bool _trustUrlParameters;

        private bool _updateEnabled;
        private string _minimumRequiredVersion;
        private int _updateInterval;
        private UpdateMode _updateMode;
        private UpdateUnit _updateUnit;
                
        #region Properties
        public string CompanyName
        {
            get { return _companyName; }
            set
            {
                _companyName = value;
            }
        }

        public string SupportUrl
        {
            get { return _supportUrl; }
            set
            {
                _supportUrl = value;
            }
        }

        public string ErrorUrl
        {
            get { return _errorUrl; }
            set
            {
                _errorUrl = value;
            }
        }

        /// <summary>
        /// DeploymentPagePublisher substitutes this value for the [DeploymentUrl] macro in the page
        /// template, passing null or empty values as they are.
        /// </summary>
        public string DeploymentUrl
        {
            get { return _deploymentUrl; }
            set
            {
                _deploymentUrl = value;
            }
        }

        public bool IncludeDeploymentUrl
        {
            get { return _includeDeploymentUrl; }
            set
            {
                _includeDeploymentUrl = value;
            }
        }

        public string RelativePathToAppManifest
        {
            get { return _relativePathToAppManifest; }
            set
            {
                _relativePathToAppManifest = value;
            }
        }

        public string ApplicationManifest
        {
            get { return _applicationManifest; }
            set
            {
                _applicationManifest = value;
            }
        }

        public string AdditionalManifestFilename
        {
            get { return _additionalManifestFilename; }
            set
            {
                _additionalManifestFilename = value;
            }
        }

        /// <summary>
        /// This name is joined to PublishDirectory with Path.Combine when the page is published, so
        /// an absolute path here replaces the directory.
        /// </summary>
        public string DeploymentPageFile
        {
            get { return _deploymentPageFile; }
            set
            {
                _deploymentPageFile = value;
            }
        }

        /// <summary>
        /// When set, the published page is copied under this name in PublishDirectory, overwriting
        /// any file already there.
        /// </summary>
        public string AdditionalDeploymentPageFile
        {
            get { return _additionalDeploymentPageFile; }
            set
            {
                _additionalDeploymentPageFile = value;
            }
        }

        /// <summary>
        /// A null or empty template turns page publishing off without an error, while a path that
        /// does not exist is reported as an error.
        /// </summary>
        public string DeploymentPageTemplate
        {
            get { return _deploymentPageTemplate; }
            set
            {
                _deploymentPageTemplate = value;
            }
        }

        public bool DisallowUrlActivation
        {
            get { return _disallowUrlActivation; }
            set
            {
                _disallowUrlActivation = value;
            }
        }

        public bool InstallToMachine
        {
            get { return _installToMachine; }
            set
            {
                _installToMachine = value;
            }
        }

        public bool TrustUrlParameters
        {
            get { return _trustUrlParameters; }
            set
            {
                _trustUrlParameters = value;
            }
        }
        
        public bool UpdateEnabled
        {
            get { return _updateEnabled; }
            set
            {
                _updateEnabled = value;
            }
        }

        public string MinimumRequiredVersion
        {
            get { return _minimumRequiredVersion; }
            set
            {
                _minimumRequiredVersion = value;
            }
        }

        /// <summary>
        /// Any int is stored here, zero or negative included, and its unit comes from UpdateUnit.
        /// </summary>
        public int UpdateInterval
        {
            get { return _updateInterval; }
            set
            {
                _updateInterval = value;
            }
        }

        public UpdateMode UpdateMode
        {
            get { return _updateMode; }
            set
            {
                _updateMode = value;
            }
        }

        public UpdateUnit UpdateUnit
        {
            get { return _updateUnit; }
            set
            {
                _updateUnit = value;
            }
        }

        public string MinimumDotNetFramework
        {
            get { return _minimumDotNetFramework; }
            set { _minimumDotNetFramework = value; }
        }
        /// <summary>
        /// Starts as an empty string rather than null, so reading it before it is set never yields
        /// null.
        /// </summary>
        private string _minimumDotNetFramework = "";
        
        #endregion
        

    }
}
