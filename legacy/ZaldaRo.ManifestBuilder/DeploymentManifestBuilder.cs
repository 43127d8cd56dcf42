/*
 * Validates a deployment descriptor and, if it passes, builds a ClickOnce deployment manifest from
 * it. Build runs Validate, fills a DeployManifest, and makes the application manifest its entry
 * point. It then resolves, validates, writes and signs the manifest, and can optionally write and
 * sign a second copy. Problems are appended to the caller's error collection, and a failed check
 * ends the build early.
 */
using System.IO;
using BrisaLin.Core;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;

namespace ZaldaRo.ManifestBuilder
{
  public class DeploymentManifestBuilder : ManifestBuilder
  {
    private DeploymentManifestDescriptor _descriptor;

    public DeploymentManifestBuilder(DeploymentManifestDescriptor descriptor)
      : base(descriptor)
    {
      _descriptor = descriptor;
    }

    /// <summary>
    /// Success is judged by comparing the count before and after the checks, so errors already
    /// present do not fail it. For example, 2 errors on entry and 2 on exit returns true. All five
    /// checks always run.
    /// </summary>
    public bool Validate(ValidationErrorCollection buildErrors)
    {
      int numberOfErrorsBeforeTest = buildErrors.Count;

      if (!CheckString(_descriptor.ApplicationName))
      {
        buildErrors.Add(new ValidationError("You must specify a Product Name") );
      }

      if (!CheckString(_descriptor.DeploymentUrl))
      {
        buildErrors.Add(new ValidationError("You must specify a Deployment URL"));
      }

      if (!CheckString(_descriptor.ManifestFilename))
      {
        buildErrors.Add(new ValidationError("You must specify an Output Directory or Deployment Manifest File"));
      }

      if (!CheckString(_descriptor.PublishDirectory))
      {
        buildErrors.Add(new ValidationError("You must specify an Output Directory or Deployment Manifest File"));
      }

      if (_descriptor.SignManifests && !CheckString(_descriptor.SigningCertificateFile))
      {
        buildErrors.Add(new ValidationError("Please disable signing or specify a Signing Certificate File"));
      }

      return (numberOfErrorsBeforeTest == buildErrors.Count);
    }

    public void Build(ValidationErrorCollection buildErrors)
    {

      if (!Validate(buildErrors))
      {
        return;
      }

      // SourcePath is set to this same path so that ResolveFiles searches for referenced files in
      // its directory.
      string manifestPath = Path.Combine(_descriptor.BuildDirectory, _descriptor.ManifestFilename);

      DeployManifest manifest = new DeployManifest();
      manifest.ReadOnly = false;
      manifest.SourcePath = manifestPath;
      // Shortcut and URL-activation settings are forced false, and SuiteName is blanked, unless
      // InstallToMachine is true.
      manifest.CreateDesktopShortcut = _descriptor.InstallToMachine && _descriptor.CreateDesktopShortcut;
      manifest.Description = _descriptor.Description;
      manifest.DisallowUrlActivation = _descriptor.InstallToMachine && _descriptor.DisallowUrlActivation;
      manifest.ErrorReportUrl = _descriptor.ErrorUrl;
      manifest.Install = _descriptor.InstallToMachine;
      manifest.MapFileExtensions = _descriptor.UseDotDeploy;
      manifest.MinimumRequiredVersion = _descriptor.MinimumRequiredVersion;
      manifest.Product = _descriptor.ApplicationName;
      manifest.Publisher = _descriptor.CompanyName;
      manifest.SuiteName = _descriptor.InstallToMachine ? _descriptor.SuiteName : string.Empty;
      manifest.SupportUrl = _descriptor.SupportUrl;
      manifest.TrustUrlParameters = _descriptor.TrustUrlParameters;
      manifest.UpdateEnabled = _descriptor.UpdateEnabled;
      manifest.UpdateInterval = _descriptor.UpdateInterval;
      manifest.UpdateMode = _descriptor.UpdateMode;
      manifest.UpdateUnit = _descriptor.UpdateUnit;

      // Only the exact string "4.0" triggers this. Any other value, including empty, adds no
      // frameworks or moniker.
      if (_descriptor.MinimumDotNetFramework == "4.0")
      {
        // Add these compatible frameworks to the manifest when it targets .NET 4.0
        CompatibleFramework clientFramework = new CompatibleFramework();
        clientFramework.Profile = "Client";
        clientFramework.Version = "4.0";
        clientFramework.SupportedRuntime = "4.0.30319";
        manifest.CompatibleFrameworks.Add(clientFramework);
        CompatibleFramework fullFramework = new CompatibleFramework();
        fullFramework.Profile = "Full";
        fullFramework.Version = "4.0";
        fullFramework.SupportedRuntime = "4.0.30319";
        manifest.CompatibleFrameworks.Add(fullFramework);

        manifest.TargetFrameworkMoniker = ".NET Framework, Version=v4.0, Profile=Client";
      }

      // Validate requires a DeploymentUrl either way, but it is only written into the manifest
      // when IncludeDeploymentUrl is set.
      if (_descriptor.IncludeDeploymentUrl)
      {
        manifest.DeploymentUrl = _descriptor.DeploymentUrl;
      }
      // ManifestFilename doubles as the identity name, with an empty public key token.
      manifest.AssemblyIdentity = new AssemblyIdentity(_descriptor.ManifestFilename, _descriptor.ProductVersion, string.Empty, _descriptor.Culture, _descriptor.ProcessorArchitecture);

      // The target path is the relative folder plus the bare file name. For example, App_1 with
      // C:\out\App.exe.manifest gives App_1\App.exe.manifest.
      AssemblyReference applicationManifestAssemblyReference = manifest.AssemblyReferences.Add(_descriptor.ApplicationManifest);
      applicationManifestAssemblyReference.TargetPath = Path.Combine(_descriptor.RelativePathToAppManifest, Path.GetFileName(_descriptor.ApplicationManifest));
      manifest.EntryPoint = applicationManifestAssemblyReference;

      // Files must be resolved before UpdateFileInfo can record their details. Validate then
      // checks the finished manifest and fills OutputMessages for ContainsErrors.
      manifest.ResolveFiles();

      manifest.UpdateFileInfo();

      manifest.Validate();
      if (ContainsErrors(manifest, buildErrors))
      {
        return;
      }

      ManifestWriter.WriteManifest(manifest, manifestPath);
      if (ContainsErrors(manifest, buildErrors))
      {
        return;
      }

      // SignManifest only records its failures, so the build goes on to the additional manifest
      // even if this signature fails.
      SignManifest(manifestPath, buildErrors);
      if (!string.IsNullOrEmpty(_descriptor.AdditionalManifestFilename))
      {
        // The same manifest object is written again under the additional name in BuildDirectory.
        string additionalManifestPath = Path.Combine(_descriptor.BuildDirectory, _descriptor.AdditionalManifestFilename);
        ManifestWriter.WriteManifest(manifest, additionalManifestPath);
        if (ContainsErrors(manifest, buildErrors))
        {
          return;
        }

        SignManifest(additionalManifestPath, buildErrors);
      }

    }
  }
}
