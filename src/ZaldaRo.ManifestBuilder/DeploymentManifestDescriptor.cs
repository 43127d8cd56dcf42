/*
 * Holds the settings for a deployment manifest as plain auto-properties with no logic of their
 * own, adding them to what ManifestDescriptor provides.
 */
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;

namespace ZaldaRo.ManifestBuilder
{
    public class DeploymentManifestDescriptor : ManifestDescriptor
    {
        public string		DeploymentUrl			{ get; set; }

        public bool     IncludeDeploymentUrl    { get; set; }
        public bool		RemoveDotAppFromIdentity { get; set; }
        public string   RelativePathToAppManifest { get; set; }
        public string		ApplicationManifest		{ get; set; }
        public string		AdditionalManifestFilename { get; set; }
        public string		DeploymentPageFile		{ get; set; }
        public string		AdditionalDeploymentPageFile { get; set; }
        public string		DeploymentPageTemplate	{ get; set; }
        public bool		DisallowUrlActivation	{ get; set; }
        public bool		InstallToMachine		{ get; set; }
        public bool		TrustUrlParameters		{ get; set; }
        public bool		UpdateEnabled			{ get; set; }
        public string		MinimumRequiredVersion  { get; set; }
        public int		    UpdateInterval			{ get; set; }
        public UpdateMode   UpdateMode              { get; set; }
        public UpdateUnit   UpdateUnit              { get; set; }
        /// <summary>
        /// Stored as a free string, like the application descriptor's property of the same name;
        /// nothing here checks its value.
        /// </summary>
        public string       MinimumDotNetFramework  { get; set; }
    }
}
