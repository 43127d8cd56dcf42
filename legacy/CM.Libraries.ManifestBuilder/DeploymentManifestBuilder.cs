/*
 * Turns a deployment descriptor into a ClickOnce deployment manifest and writes it to disk. Build
 * first runs Validate, which checks the descriptor's required fields. It then fills a
 * DeployManifest from the descriptor and points the entry point at the application manifest. Next
 * it resolves, updates and validates the manifest, writes it into the build directory and signs
 * it. If an additional manifest filename is set, it writes and signs a second copy under that
 * name. Errors collect in the caller's collection, and Build stops at the first stage whose
 * inherited check reports any.
 */
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;
using BrisaLin.Core;
using System;
using System.IO;

namespace CM.Libraries.ManifestBuilder
{
    public class DeploymentManifestBuilder : ManifestBuilder
    {
        /// <summary>
        /// Typed copy of the descriptor also handed to the base constructor, so deployment-only
        /// settings can be read here.
        /// </summary>
        private DeploymentManifestDescriptor _descriptor;

        public DeploymentManifestBuilder(DeploymentManifestDescriptor descriptor)
            : base(descriptor)
        {
            this._descriptor = descriptor;
        }

        public bool Validate(ValidationErrorCollection buildErrors)
        {
            // Counting before and after lets Validate judge only what this call adds. With 2
            // errors already present and none added, 2 == 2 gives true.
            var nErrorsBefore = buildErrors.Count;

            if (!CheckString(this._descriptor.ApplicationName))
                buildErrors.Add(new ValidationError("You must specify a Product Name"));

            if (!CheckString(this._descriptor.DeploymentUrl))
                buildErrors.Add(new ValidationError("You must specify a Deployment URL"));

            // This check and the next add the same message, so missing both values adds it twice.
            // ProjectBuilder removes duplicates after its build steps.
            if (!CheckString(this._descriptor.ManifestFilename))
                buildErrors.Add(new ValidationError("You must specify an Output Directory or Deployment Manifest File"));

            if (!CheckString(this._descriptor.PublishDirectory))
                buildErrors.Add(new ValidationError("You must specify an Output Directory or Deployment Manifest File"));

            // A signing certificate file is required only when signing is switched on.
            if (this._descriptor.SignManifests && !CheckString(this._descriptor.SigningCertificateFile))
                buildErrors.Add(new ValidationError("Please disable signing or specify a Signing Certificate File"));

            return buildErrors.Count == nErrorsBefore;
        }

        public void Build(ValidationErrorCollection buildErrors)
        {
            // Validate
            if (!Validate(buildErrors))
                return;

            // Init Manifest
            string path = System.IO.Path.Combine(this._descriptor.BuildDirectory, this._descriptor.ManifestFilename);
            DeployManifest manifest = new DeployManifest();

            manifest.ReadOnly = false;
            // SourcePath is the final write location inside the build directory, not the publish
            // directory.
            manifest.SourcePath = path;
            // The desktop shortcut and the URL activation block are both forced off unless the
            // application installs to the machine.
            manifest.CreateDesktopShortcut = (this._descriptor.InstallToMachine && this._descriptor.CreateDesktopShortcut);
            manifest.Description = this._descriptor.Description;
            manifest.DisallowUrlActivation = (this._descriptor.InstallToMachine && this._descriptor.DisallowUrlActivation);
            manifest.ErrorReportUrl = this._descriptor.ErrorUrl;
            manifest.Install = this._descriptor.InstallToMachine;
            manifest.MapFileExtensions = this._descriptor.UseDotDeploy;
            manifest.MinimumRequiredVersion = this._descriptor.MinimumRequiredVersion;
            manifest.Product = this._descriptor.ApplicationName;
            manifest.Publisher = this._descriptor.Publisher;
            // A suite name only makes sense for installed applications, so it is cleared
            // otherwise.
            manifest.SuiteName = (this._descriptor.InstallToMachine) ? this._descriptor.SuiteName : string.Empty;
            manifest.SupportUrl = this._descriptor.SupportUrl;
            manifest.TrustUrlParameters = this._descriptor.TrustUrlParameters;
            manifest.UpdateEnabled = this._descriptor.UpdateEnabled;
            manifest.UpdateInterval = this._descriptor.UpdateInterval;
            manifest.UpdateMode = this._descriptor.UpdateMode;
            manifest.UpdateUnit = this._descriptor.UpdateUnit;
            // Maps the framework choice to compatible frameworks and a moniker. Every branch uses
            // runtime 4.0.30319. "4.0 Client" lists both the Client and Full profiles, so either
            // satisfies it. Any other value, including null, adds no framework and leaves the
            // moniker unset.
            if (this._descriptor.MinimumDotNetFramework == "4.0 Client")
            {
                manifest.CompatibleFrameworks.Add(this.BuildCompatibleFramework("4.0", "Client", "4.0.30319"));
                manifest.CompatibleFrameworks.Add(this.BuildCompatibleFramework("4.0", "Full", "4.0.30319"));
                manifest.TargetFrameworkMoniker = ".NET Framework, Version=v4.0, Profile=Client";
            }
            else if (this._descriptor.MinimumDotNetFramework == "4.0")
            {
                manifest.CompatibleFrameworks.Add(this.BuildCompatibleFramework("4.0", "Full", "4.0.30319"));
                manifest.TargetFrameworkMoniker = ".NET Framework, Version=v4.0";
            }
            else if (this._descriptor.MinimumDotNetFramework == "4.5")
            {
                manifest.CompatibleFrameworks.Add(this.BuildCompatibleFramework("4.5", "Full", "4.0.30319"));
                manifest.TargetFrameworkMoniker = ".NET Framework, Version=v4.5";
            }
            else if (this._descriptor.MinimumDotNetFramework == "4.5.1")
            {
                manifest.CompatibleFrameworks.Add(this.BuildCompatibleFramework("4.5.1", "Full", "4.0.30319"));
                manifest.TargetFrameworkMoniker = ".NET Framework, Version=v4.5.1";
            }
            else if (this._descriptor.MinimumDotNetFramework == "4.5.2")
            {
                manifest.CompatibleFrameworks.Add(this.BuildCompatibleFramework("4.5.2", "Full", "4.0.30319"));
                manifest.TargetFrameworkMoniker = ".NET Framework, Version=v4.5.2";
            }
            // Validate always demands a DeploymentUrl, but it is written into the manifest only
            // when this flag is set.
            if (this._descriptor.IncludeDeploymentUrl)
                manifest.DeploymentUrl = this._descriptor.DeploymentUrl;

            string identityName = this._descriptor.ManifestFilename;
            // The comparison is case-sensitive. For example, "MyApp.application" becomes "MyApp",
            // while "MyApp.APPLICATION" stays as it is.
            if (this._descriptor.RemoveDotAppFromIdentity && identityName.EndsWith(".application"))
                identityName = identityName.Substring(0, identityName.Length - ".application".Length);
            // The identity takes an empty public key token.
            manifest.AssemblyIdentity = new AssemblyIdentity(identityName, this._descriptor.ProductVersion
                                                        , "", this._descriptor.Culture
                                                        , this._descriptor.ProcessorArchitecture);

            // Entry Point
            AssemblyReference entryPoint = manifest.AssemblyReferences.Add(this._descriptor.ApplicationManifest);
            // TargetPath is the relative folder plus the manifest's file name. For example,
            // "Application Files\MyApp_1_0" and "C:\b\MyApp.exe.manifest" give "Application
            // Files\MyApp_1_0\MyApp.exe.manifest".
            entryPoint.TargetPath = System.IO.Path.Combine(this._descriptor.RelativePathToAppManifest
                                                , Path.GetFileName(this._descriptor.ApplicationManifest));
            manifest.EntryPoint = entryPoint;

            // Resolve/Update/Validate
            manifest.ResolveFiles();
            // ResolveFiles must run before UpdateFileInfo so the referenced manifest is located
            // before its file details are read. Validate then records its messages on the manifest
            // for the error check below.
            manifest.UpdateFileInfo();
            manifest.Validate();
            if (this.ContainsErrors(manifest, buildErrors))
                return;

            // Write Manifest
            ManifestWriter.WriteManifest(manifest, path);
            // Writing can add messages to the manifest, so the check runs again before signing.
            if (this.ContainsErrors(manifest, buildErrors))
                return;

            // Sign Manifest
            this.SignManifest(path, buildErrors);

            // Addtional Manifest
            if (!string.IsNullOrEmpty(this._descriptor.AdditionalManifestFilename))
            {
                string additionalManifest = Path.Combine(this._descriptor.BuildDirectory, this._descriptor.AdditionalManifestFilename);
                // The same manifest object is written again, so its SourcePath still names the
                // primary file.
                ManifestWriter.WriteManifest(manifest, additionalManifest);
                if (this.ContainsErrors(manifest, buildErrors))
                    return;

                this.SignManifest(additionalManifest, buildErrors);
            }
        }

        /// <summary>
        /// Small factory for one compatible-framework entry.
        /// </summary>
        private CompatibleFramework BuildCompatibleFramework(string version, string profile, string supportedRuntime)
        {
            return new CompatibleFramework()
            {
                Profile = profile,
                Version = version,
                SupportedRuntime = supportedRuntime
            };
        }
    }
}
