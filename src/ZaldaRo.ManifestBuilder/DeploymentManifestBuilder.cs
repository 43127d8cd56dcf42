/*
 * Builds and writes a ClickOnce deployment manifest from a DeploymentManifestDescriptor, using the
 * MSBuild manifest utilities. Build first runs Validate, which only appends to the caller's error
 * collection. It then fills a DeployManifest from descriptor fields, makes the application
 * manifest its entry point, resolves and checks it, writes it under BuildDirectory and signs it
 * through the base class. Any error, or any warning not set to be ignored, reported by the
 * manifest stops the process before the next write. When an additional filename is set, the same
 * manifest object is written and signed a second time under that name.
 */
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;
using ZaldaRo.Core;
using System;
using System.IO;

namespace ZaldaRo.ManifestBuilder;

public class DeploymentManifestBuilder : ManifestBuilder
{
    /// <summary>
    /// Kept alongside the base class's copy so the deployment-specific fields can be read without
    /// casting; both refer to the same descriptor object passed to the constructor.
    /// </summary>
    private DeploymentManifestDescriptor _descriptor;

    public DeploymentManifestBuilder(DeploymentManifestDescriptor descriptor)
        : base(descriptor) { _descriptor = descriptor; }

    /// <summary>
    /// Returns true only when this call added no errors. It compares the collection size before and
    /// after, so entries already present do not fail validation. Example: with 2 entries on entry,
    /// a blank DeploymentUrl and signing enabled without a certificate, the count ends at 4, not 2,
    /// and the result is false. Every check runs, so all problems are reported together.
    /// </summary>
    public bool Validate(ValidationErrorCollection buildErrors)
    {
        int count = buildErrors.Count;

        if (!CheckString(_descriptor.ApplicationName))
        {
            buildErrors.Add(
                new ValidationError("You must specify a Product Name")
                );
        }
        if (!CheckString(_descriptor.DeploymentUrl))
        {
            buildErrors.Add(
                new ValidationError("You must specify a Deployment URL")
                );
        }
        // The manifest file name and the publish directory share one message, so a blank value in
        // either gives the same text, and both blank give it twice.
        if (!CheckString(_descriptor.ManifestFilename))
        {
            buildErrors.Add(
                new ValidationError("You must specify an Output Directory or Deployment Manifest File")
                );
        }
        if (!CheckString(_descriptor.PublishDirectory))
        {
            buildErrors.Add(
                new ValidationError("You must specify an Output Directory or Deployment Manifest File")
                );
        }
        // A certificate is needed only when SignManifests is on; the descriptor turns it on by
        // default.
        if (_descriptor.SignManifests && _descriptor.SigningCertificate == null)
        {
            buildErrors.Add(
                new ValidationError("Please disable signing or specify a Signing Certificate")
                );
        }

        return buildErrors.Count == count;
    }

    /// <summary>
    /// Returns without a result; success or failure is read from buildErrors. Nothing is written
    /// when validation fails.
    /// </summary>
    public void Build(ValidationErrorCollection buildErrors)
    {
        if (!Validate(buildErrors))
            return;

        // The manifest goes to BuildDirectory, while validation checked PublishDirectory. Example:
        // BuildDirectory C:\out and ManifestFilename MyApp.application give
        // C:\out\MyApp.application.
        string manifestFilename = Path.Combine(_descriptor.BuildDirectory, _descriptor.ManifestFilename);
        DeployManifest deployManifest = new DeployManifest();
        deployManifest.ReadOnly = false;
        deployManifest.SourcePath = manifestFilename;
        // The desktop shortcut and URL-activation blocking are kept only for installed
        // applications; with InstallToMachine false both become false whatever the descriptor
        // says.
        deployManifest.CreateDesktopShortcut = _descriptor.InstallToMachine && _descriptor.CreateDesktopShortcut;
        deployManifest.Description = _descriptor.Description;
        deployManifest.DisallowUrlActivation = _descriptor.InstallToMachine && _descriptor.DisallowUrlActivation;
        deployManifest.ErrorReportUrl = _descriptor.ErrorUrl;
        deployManifest.Install = _descriptor.InstallToMachine;
        deployManifest.MapFileExtensions = _descriptor.UseDotDeploy;
        deployManifest.MinimumRequiredVersion = _descriptor.MinimumRequiredVersion;
        // Falls back to ApplicationName when ProductName is null, empty or whitespace;
        // ApplicationName has already been checked to be non-blank.
        deployManifest.Product = String.IsNullOrWhiteSpace(_descriptor.ProductName) ?
            _descriptor.ApplicationName : _descriptor.ProductName;
        deployManifest.Publisher = _descriptor.Publisher;
        // A suite name is only written for installed applications; otherwise it is empty.
        deployManifest.SuiteName = _descriptor.InstallToMachine ? _descriptor.SuiteName : string.Empty;
        deployManifest.SupportUrl = _descriptor.SupportUrl;
        deployManifest.TrustUrlParameters = _descriptor.TrustUrlParameters;
        deployManifest.UpdateEnabled = _descriptor.UpdateEnabled;
        deployManifest.UpdateInterval = _descriptor.UpdateInterval;
        deployManifest.UpdateMode = _descriptor.UpdateMode;
        deployManifest.UpdateUnit = _descriptor.UpdateUnit;

        // Matching is exact and case-sensitive; a value not in this chain adds no compatible
        // framework and leaves TargetFrameworkMoniker unset. Every branch declares runtime
        // 4.0.30319, and the Client profile also lists the Full profile so machines with either
        // profile match.
        if (_descriptor.MinimumDotNetFramework == "4.0 Client")
        {
            // build compatibile frameworks for .NET 4.0 Client profile.
            deployManifest.CompatibleFrameworks.Add(BuildCompatibleFramework("4.0", "Client", "4.0.30319"));
            deployManifest.CompatibleFrameworks.Add(BuildCompatibleFramework("4.0", "Full", "4.0.30319"));

            deployManifest.TargetFrameworkMoniker = ".NET Framework, Version=v4.0, Profile=Client";
        }
        else if (_descriptor.MinimumDotNetFramework == "4.0")
        {
            deployManifest.CompatibleFrameworks.Add(BuildCompatibleFramework("4.0", "Full", "4.0.30319"));
            deployManifest.TargetFrameworkMoniker = ".NET Framework, Version=v4.0";
        }
        else if (_descriptor.MinimumDotNetFramework == "4.5")
        {
            deployManifest.CompatibleFrameworks.Add(BuildCompatibleFramework("4.5", "Full", "4.0.30319"));
            deployManifest.TargetFrameworkMoniker = ".NET Framework, Version=v4.5";
        }
        else if (_descriptor.MinimumDotNetFramework == "4.5.1")
        {
            deployManifest.CompatibleFrameworks.Add(BuildCompatibleFramework("4.5.1", "Full", "4.0.30319"));
            deployManifest.TargetFrameworkMoniker = ".NET Framework, Version=v4.5.1";
        }
        else if (_descriptor.MinimumDotNetFramework == "4.5.2")
        {
            deployManifest.CompatibleFrameworks.Add(BuildCompatibleFramework("4.5.2", "Full", "4.0.30319"));
            deployManifest.TargetFrameworkMoniker = ".NET Framework, Version=v4.5.2";
        }
        else if (_descriptor.MinimumDotNetFramework == "4.6")
        {
            deployManifest.CompatibleFrameworks.Add(BuildCompatibleFramework("4.6", "Full", "4.0.30319"));
            deployManifest.TargetFrameworkMoniker = ".NET Framework, Version=v4.6";
        }
        else if (_descriptor.MinimumDotNetFramework == "4.6.1")
        {
            deployManifest.CompatibleFrameworks.Add(BuildCompatibleFramework("4.6.1", "Full", "4.0.30319"));
            deployManifest.TargetFrameworkMoniker = ".NET Framework, Version=v4.6.1";
        }
        else if (_descriptor.MinimumDotNetFramework == "4.6.2")
        {
            deployManifest.CompatibleFrameworks.Add(BuildCompatibleFramework("4.6.2", "Full", "4.0.30319"));
            deployManifest.TargetFrameworkMoniker = ".NET Framework, Version=v4.6.2";
        }
        else if (_descriptor.MinimumDotNetFramework == "4.7")
        {
            deployManifest.CompatibleFrameworks.Add(BuildCompatibleFramework("4.7", "Full", "4.0.30319"));
            deployManifest.TargetFrameworkMoniker = ".NET Framework, Version=v4.7";
        }
        else if (_descriptor.MinimumDotNetFramework == "4.7.1")
        {
            deployManifest.CompatibleFrameworks.Add(BuildCompatibleFramework("4.7.1", "Full", "4.0.30319"));
            deployManifest.TargetFrameworkMoniker = ".NET Framework, Version=v4.7.1";
        }
        else if (_descriptor.MinimumDotNetFramework == "4.7.2")
        {
            deployManifest.CompatibleFrameworks.Add(BuildCompatibleFramework("4.7.2", "Full", "4.0.30319"));
            deployManifest.TargetFrameworkMoniker = ".NET Framework, Version=v4.7.2";
        }
        else if (_descriptor.MinimumDotNetFramework == "4.8")
        {
            deployManifest.CompatibleFrameworks.Add(BuildCompatibleFramework("4.8", "Full", "4.0.30319"));
            deployManifest.TargetFrameworkMoniker = ".NET Framework, Version=v4.8";
        }
        else if (_descriptor.MinimumDotNetFramework == "4.8.1")
        {
            deployManifest.CompatibleFrameworks.Add(BuildCompatibleFramework("4.8.1", "Full", "4.0.30319"));
            deployManifest.TargetFrameworkMoniker = ".NET Framework, Version=v4.8.1";
        }

        // Validate always requires the URL, but it is only written into the manifest when
        // IncludeDeploymentUrl is set.
        if (_descriptor.IncludeDeploymentUrl)
        {
            deployManifest.DeploymentUrl = _descriptor.DeploymentUrl;
        }

        // Example: ManifestFilename MyApp.application with RemoveDotAppFromIdentity gives the
        // identity name MyApp; without the flag, or with another extension, the filename is used
        // unchanged. The empty string is the public key token argument.
        string assemblyName = _descriptor.ManifestFilename;
        if (_descriptor.RemoveDotAppFromIdentity && assemblyName.EndsWith(".application"))
        {
            assemblyName = assemblyName.Substring(0, assemblyName.Length - ".application".Length);
        }
        deployManifest.AssemblyIdentity = new AssemblyIdentity(
            assemblyName, _descriptor.ProductVersion, "",
            _descriptor.Culture, _descriptor.ProcessorArchitecture);

        // The application manifest is the only assembly reference added here and also the entry
        // point. Its TargetPath is relative to the deployment manifest, e.g.
        // RelativePathToAppManifest Application Files\MyApp_1_0 and ApplicationManifest
        // C:\b\MyApp.exe.manifest give Application Files\MyApp_1_0\MyApp.exe.manifest.
        AssemblyReference appRef = deployManifest.AssemblyReferences.Add(_descriptor.ApplicationManifest);
        appRef.TargetPath = Path.Combine(_descriptor.RelativePathToAppManifest,
            Path.GetFileName(_descriptor.ApplicationManifest));

        deployManifest.EntryPoint = appRef;

        // Files must be resolved before UpdateFileInfo computes sizes and hashes from them;
        // Validate then records problems in OutputMessages, which ContainsErrors reads.
        deployManifest.ResolveFiles();
        deployManifest.UpdateFileInfo();
        deployManifest.Validate();

        if (ContainsErrors(deployManifest, buildErrors)) return;

        ManifestWriter.WriteManifest(deployManifest, manifestFilename);

        // Writing can report further messages, so they are checked again before signing.
        if (ContainsErrors(deployManifest, buildErrors)) return;

        // SignManifest reports failures only through buildErrors and returns nothing, so the
        // additional manifest below is still written after a signing failure.
        SignManifest(manifestFilename, buildErrors);

        // rebuild with AdditionalManifestFilename if specified (allows for edge upgrades)

        if (!String.IsNullOrEmpty(_descriptor.AdditionalManifestFilename))
        {
            // The same DeployManifest is written again, so identity and entry point are unchanged;
            // only the file name differs.
            string additionalManifestFilename = Path.Combine(_descriptor.BuildDirectory, _descriptor.AdditionalManifestFilename);

            ManifestWriter.WriteManifest(deployManifest, additionalManifestFilename);
            if (ContainsErrors(deployManifest, buildErrors)) return;

            SignManifest(additionalManifestFilename, buildErrors);
        }
    }

    /// <summary>
    /// Wraps the three values in a CompatibleFramework; callers pass version, then profile, then
    /// runtime.
    /// </summary>
    private CompatibleFramework BuildCompatibleFramework(string version, string profile, string supportedRuntime)
    {
        return new CompatibleFramework
        {
            Profile = profile,
            Version = version,
            SupportedRuntime = supportedRuntime
        };
    }
}
