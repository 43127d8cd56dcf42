/*
 * Builds the application and deployment manifest descriptors for a ClickOnce publish from a
 * configured Project. The constructor first works out the application version and processor
 * architecture into ProjectData, then keeps references to the project's settings sections.
 * ResolveApplicationManifest and ResolveDeploymentManifest each create a descriptor and run it
 * through six Resolve steps, with overloads chosen by descriptor type. On the application side,
 * files from the inclusion rules, the entry point, the config file, the icon and the association
 * icons are copied into a temporary build directory named per resolver instance. Most detected
 * problems go into the caller's ValidationErrorCollection instead of being thrown, so one pass can
 * report several of them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;
using ZaldaRo.Configuration;
using ZaldaRo.Core;

namespace ZaldaRo.ManifestBuilder
{
    // This class effectively populates the settings and project objects with a full list of things that the clickonce tools need
    public class ProjectResolver
    {
        /// <summary>
        /// Filled once in the constructor. Every later Resolve step reads the version and processor
        /// architecture from here, so macros and names stay consistent within one resolver.
        /// </summary>
        public ResolvedProjectData ProjectData { get; private set; }

        /// <summary>
        /// ProjectData is resolved from the project argument before the section fields are
        /// assigned; the static resolver does not read those fields. Errors from version and
        /// architecture detection go into resolveErrors.
        /// </summary>
        public ProjectResolver(Project project, ValidationErrorCollection resolveErrors)
        {
            _project = project;
            ProjectData = ResolveProjectData(project, resolveErrors);
            _generalInformation = project.GeneralInformation;
            _buildSettings = project.BuildSettings;
            _fileInclusionRuleset = project.FileInclusionRuleset;
            _installationSettings = project.InstallationSettings;
            _updateSettings = project.UpdateSettings;
            _projectProperties = project.Properties;
            _userOptions = project.UserOptions;
        }

        /// <summary>
        /// This method is static so the rule resolvers can call it without an instance. Each call
        /// reads the entry point assembly again when auto-detection is on.
        /// </summary>
        public static ResolvedProjectData ResolveProjectData(Project project, ValidationErrorCollection resolveErrors=null)
        {
            ResolvedProjectData projectData = new ResolvedProjectData();
            // When no collection is passed, errors go into a fresh collection that is then
            // discarded. Detection failures then leave only the empty string in the result.
            projectData.ApplicationVersion = ResolveApplicationVersion(project, projectData, resolveErrors ?? new ValidationErrorCollection());
            projectData.ProcessorArchitecture = ResolveProcessorArchitecture(project, projectData, resolveErrors ?? new ValidationErrorCollection());

            return projectData;
        }

        private static string ResolveApplicationVersion(Project project, ResolvedProjectData projectData, ValidationErrorCollection resolveErrors)
        {
            string retVal;
            if (project.GeneralInformation.AutoDetectMainExeVersion)
            {
                try
                {
                    // The exe path is macro-expanded against projectData, which has no
                    // ApplicationVersion yet at this point. Any failure, such as a missing file or
                    // a non-managed image, lands in the catch below.
                    retVal = System.Reflection.AssemblyName.GetAssemblyName(MacroManager.ReplaceAllMacros(project.FileInclusionRuleset.ExeFilename, project, projectData)).Version.ToString();
                }
                catch
                {
                    resolveErrors.Add(new ValidationError("Unable to detect Application Version from the Entry Point file. Please set the version manually in the General settings tab."));
                    retVal = "";
                }
            }
            else
            {
                // The manual version is returned directly and needs no error handling; its range
                // is checked later in ResolveGeneralInfo for application manifests.
                return project.GeneralInformation.ApplicationVersion.ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Maps the entry point's ProcessorArchitecture to the lowercase names used in manifests.
        /// When detection is off, the configured Processor string is passed through unchanged. A
        /// detection failure yields "".
        /// </summary>
        private static string ResolveProcessorArchitecture(Project project, ResolvedProjectData projectData, ValidationErrorCollection resolveErrors)
        {
            if (project.Properties.DetectProcessor)
            {
                // A local factory, so the same message is produced by both the
                // unmapped-architecture case and the exception case.
                ValidationError ProcessorDetectionError()=>new ValidationError("Unable to detect Processor Architecture from the Entry Point file. Please set the processor manually in Project -> Properties on the main menu.");
                try
                {
                    switch (System.Reflection.AssemblyName.GetAssemblyName(MacroManager.ReplaceAllMacros(project.FileInclusionRuleset.ExeFilename, project, projectData)).ProcessorArchitecture)
                    {
                        case System.Reflection.ProcessorArchitecture.Amd64:
                            return "amd64";
                        case System.Reflection.ProcessorArchitecture.IA64:
                            return "ia64";
                        case System.Reflection.ProcessorArchitecture.MSIL:
                            return "msil";
                        case System.Reflection.ProcessorArchitecture.X86:
                            return "x86";
                        // Covers every other enum value, such as None. Control breaks out of the
                        // switch and falls through to the final return of "".
                        default:
                            {
                                resolveErrors.Add(ProcessorDetectionError());
                                break;
                            }
                    }
                }
                catch
                {
                    resolveErrors.Add(ProcessorDetectionError());
                }
            }
            else
            {
                return project.Properties.Processor;
            }
            return "";
        }

        /// <summary>
        /// Order matters: ResolveGeneralInfo sets BuildDirectory, which DeployFile needs in the
        /// file inclusion and installation steps. The descriptor's static type selects the
        /// application overload of each step.
        /// </summary>
        public ApplicationManifestDescriptor ResolveApplicationManifest(ValidationErrorCollection resolveErrors)
        {

            ApplicationManifestDescriptor applicationDescriptor = new ApplicationManifestDescriptor();

            ResolveGeneralInfo(applicationDescriptor, resolveErrors);
            ResolveBuildSettings(applicationDescriptor, resolveErrors);
            ResolveUpdateSettings(applicationDescriptor, resolveErrors);
            ResolveFileInclusionRuleset(applicationDescriptor, resolveErrors);
            ResolveInstallationSettings(applicationDescriptor, resolveErrors);
            ResolveProperties(applicationDescriptor, resolveErrors);

            return applicationDescriptor;
        }
        /// <summary>
        /// ResolveGeneralInfo must run before ResolveBuildSettings, because the Auto page names
        /// come from the DeploymentUrl set there.
        /// </summary>
        public DeploymentManifestDescriptor ResolveDeploymentManifest(ValidationErrorCollection resolveErrors)
        {
            DeploymentManifestDescriptor deploymentDescriptor = new DeploymentManifestDescriptor();

            ResolveGeneralInfo(deploymentDescriptor, resolveErrors);
            ResolveBuildSettings(deploymentDescriptor, resolveErrors);
            ResolveUpdateSettings(deploymentDescriptor, resolveErrors);
            ResolveFileInclusionRuleset(deploymentDescriptor, resolveErrors);
            ResolveInstallationSettings(deploymentDescriptor, resolveErrors);
            ResolveProperties(deploymentDescriptor, resolveErrors);

            return deploymentDescriptor;
        }

        /// <summary>
        /// Validates a path only by whether Path.GetDirectoryName throws, for example on illegal
        /// characters. The directory value itself is discarded. The exception message is turned
        /// into an error named by description.
        /// </summary>
        private bool CheckPath(string path, string description, ValidationErrorCollection resolveErrors)
        {
            try
            {
                Path.GetDirectoryName(path);
            }
            catch (Exception ex)
            {
                resolveErrors.Add(new ValidationError(string.Concat(description, " is invalid: ", ex.Message)));
                return false;
            }
            return true;
        }

        private void ResolveGeneralInfo(ApplicationManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            // The build directory is created before any possible early return, so later DeployFile
            // calls always have a target directory.
            descriptor.BuildDirectory = CreateTempBuildDir("CmDepBuildDir");
            if (_generalInformation.GenerateManifestNames)
            {
                string manifestOutputDirectory = MacroManager.ReplaceAllMacros(_generalInformation.ManifestOutputDirectory, _project, ProjectData);
                descriptor.PublishDirectory = Path.Combine(manifestOutputDirectory, ProjectData.ApplicationVersion);
                // The filename comes from the raw ExeFilename without macro expansion, so
                // "App.exe" becomes "App.exe.manifest".
                descriptor.ManifestFilename = Path.GetFileName(_fileInclusionRuleset.ExeFilename) + ".manifest";
            }
            else
            {
                // When the path is invalid, the method stops before the other fields are set.
                if (!CheckPath(_generalInformation.ApplicationManifestFile, "Application Manifest File", resolveErrors))
                {
                    return;
                }
                // Here the stored path is split first and macros are expanded in each part
                // separately.
                descriptor.PublishDirectory = MacroManager.ReplaceAllMacros(Path.GetDirectoryName(_generalInformation.ApplicationManifestFile), _project, ProjectData);
                descriptor.ManifestFilename = MacroManager.ReplaceAllMacros(Path.GetFileName(_generalInformation.ApplicationManifestFile), _project, ProjectData);
            }

            descriptor.Description = string.Format("{0} {1} Application Manifest", MacroManager.ReplaceAllMacros(_generalInformation.ApplicationName, _project, ProjectData), ProjectData.ApplicationVersion);

            // Only manual versions are range-checked: major must be at least 1, and minor and
            // build not negative. For example, 0.9.0 is rejected while 1.0.0 passes. The revision
            // is not checked.
            if (!_generalInformation.AutoDetectMainExeVersion && (_generalInformation.ApplicationVersion.MajorVersion < 1 || _generalInformation.ApplicationVersion.MinorVersion < 0 || _generalInformation.ApplicationVersion.BuildNo < 0))
            {
                resolveErrors.Add(new ValidationError(_generalInformation.ApplicationVersion + " is not a valid version number"));
            }
            // Name, product and publisher use only user-defined macros, while suite name, URLs and
            // description use ReplaceAllMacros.
            descriptor.ApplicationName = MacroManager.ReplaceUserDefinedMacros(_generalInformation.ApplicationName, _project);
            descriptor.ProductName = MacroManager.ReplaceUserDefinedMacros(_generalInformation.ProductName, _project);
            descriptor.SuiteName = MacroManager.ReplaceAllMacros(_installationSettings.StartMenuFolder, _project, ProjectData);
            descriptor.Publisher = MacroManager.ReplaceUserDefinedMacros(_generalInformation.CompanyName, _project);
            descriptor.ProductVersion = ProjectData.ApplicationVersion;
            descriptor.SupportUrl = MacroManager.ReplaceAllMacros(_generalInformation.SupportUrl, _project, ProjectData);
            descriptor.ErrorUrl = MacroManager.ReplaceAllMacros(_generalInformation.ErrorUrl, _project, ProjectData);
        }

        /// <summary>
        /// Used both to validate the DeploymentUrl and to build the deployment manifest and page
        /// filenames.
        /// </summary>
        const string DEP_MANIFEST_EXT = ".application";
        const string HTM_FILE_EXT = ".htm";

        /// <summary>
        /// Fills the deployment descriptor's identity fields first. Those stay set even if a later
        /// check returns early. An early return also leaves PublishDirectory, ManifestFilename,
        /// BuildDirectory and Description unset.
        /// </summary>
        private void ResolveGeneralInfo(DeploymentManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            descriptor.ApplicationName = MacroManager.ReplaceUserDefinedMacros(_generalInformation.ApplicationName, _project);
            descriptor.ProductName = MacroManager.ReplaceUserDefinedMacros(_generalInformation.ProductName, _project);
            descriptor.SuiteName = MacroManager.ReplaceAllMacros(_installationSettings.StartMenuFolder, _project, ProjectData);
            descriptor.Publisher = MacroManager.ReplaceUserDefinedMacros(_generalInformation.CompanyName, _project);
            descriptor.ProductVersion = ProjectData.ApplicationVersion;
            descriptor.SupportUrl = MacroManager.ReplaceAllMacros(_generalInformation.SupportUrl, _project, ProjectData);
            descriptor.ErrorUrl = MacroManager.ReplaceAllMacros(_generalInformation.ErrorUrl, _project, ProjectData);
            descriptor.DeploymentUrl = MacroManager.ReplaceAllMacros(_generalInformation.DeploymentUrl, _project, ProjectData);
            // The manifest filename comes from the URL, so the URL must end with ".application".
            // EndsWith is case-sensitive here, so ".APPLICATION" fails.
            if (!descriptor.DeploymentUrl.EndsWith(DEP_MANIFEST_EXT))
            {
                resolveErrors.Add(new ValidationError("The Deployment URL is used to determine the name of the deployment manifest file, and must therefore end in '.application'"));
                return;
            }

            if (_generalInformation.GenerateManifestNames)
            {
                string manifestOutputDirectory = MacroManager.ReplaceAllMacros(_generalInformation.ManifestOutputDirectory, _project, ProjectData);
                descriptor.PublishDirectory = manifestOutputDirectory;
                descriptor.ManifestFilename = GetDeploymentFileCore(descriptor) + DEP_MANIFEST_EXT;
                descriptor.RelativePathToAppManifest = ProjectData.ApplicationVersion;
                descriptor.AdditionalManifestFilename = GetDeploymentFileCoreWithVersion(descriptor) + DEP_MANIFEST_EXT;
            }
            else
            {
                if (!CheckPath(_generalInformation.DeploymentManifestFile, "Deployment Manifest File", resolveErrors))
                {
                    return;
                }
                // Unlike the application branch, macros are expanded in the full path before it is
                // split into directory and filename.
                descriptor.PublishDirectory = Path.GetDirectoryName(MacroManager.ReplaceAllMacros(_generalInformation.DeploymentManifestFile, _project, ProjectData));
                descriptor.ManifestFilename = Path.GetFileName(MacroManager.ReplaceAllMacros(_generalInformation.DeploymentManifestFile, _project, ProjectData));

                descriptor.RelativePathToAppManifest = MacroManager.ReplaceAllMacros(_generalInformation.DepManToAppManPath, _project, ProjectData);
                descriptor.AdditionalManifestFilename = "";
                // With no configured relative path, it is derived as the directory part of the
                // path from the deployment publish directory to the application manifest file. For
                // example, if that relative path is "1.0\App.exe.manifest", the result is "1.0".
                if (string.IsNullOrEmpty(descriptor.RelativePathToAppManifest))
                {
                    var relPath = FileUtils.RelativePathTo(descriptor.PublishDirectory, MacroManager.ReplaceAllMacros(_generalInformation.ApplicationManifestFile, _project, ProjectData));
                    descriptor.RelativePathToAppManifest = Path.GetDirectoryName(relPath);
                }
            }
            // The build directory is created only after all checks pass, and with its own prefix
            // so it does not collide with the application manifest's directory.
            descriptor.BuildDirectory = CreateTempBuildDir("CmAppBuildDir");

            descriptor.Description = string.Format("{0} {1} Deployment Manifest", descriptor.ApplicationName, descriptor.ProductVersion);
        }

        private string GetDeploymentFileCore(DeploymentManifestDescriptor descriptor)
        {
            string fn = Path.GetFileName(descriptor.DeploymentUrl);
            if (!string.IsNullOrEmpty(fn) && fn.EndsWith(DEP_MANIFEST_EXT))
            {
                return fn.Substring(0, fn.Length - DEP_MANIFEST_EXT.Length);
            }
            return "";
        }

        private string GetDeploymentFileCoreWithVersion(DeploymentManifestDescriptor descriptor)
        {
            return GetDeploymentFileCore(descriptor) + "." + descriptor.ProductVersion;
        }

        /// <summary>
        /// Application manifests take only the signing settings from the build settings.
        /// </summary>
        private void ResolveBuildSettings(ApplicationManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            ResolveCertificate(descriptor, resolveErrors);
        }

        private void ResolveBuildSettings(DeploymentManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            switch (_buildSettings.DeploymentPageGenerationMode)
            {
                case DeploymentPageGenerationMode.Auto:
                    // Auto uses the installApp.htm template in the running application's base
                    // directory. Values not listed in this switch leave the template untouched.
                    descriptor.DeploymentPageTemplate = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "installApp.htm");
                    break;
                case DeploymentPageGenerationMode.FromTemplate:
                    descriptor.DeploymentPageTemplate = MacroManager.ReplaceAllMacros(_buildSettings.DeploymentPageTemplate, _project, ProjectData);
                    break;
                case DeploymentPageGenerationMode.None:
                    descriptor.DeploymentPageTemplate = "";
                    break;
            }

            switch (_buildSettings.DeploymentPageOutputMode)
            {
                case DeploymentPageOutputMode.Auto:
                    // With an empty core name, these become ".htm" and ".<version>.htm".
                    descriptor.DeploymentPageFile = GetDeploymentFileCore(descriptor) + HTM_FILE_EXT;
                    descriptor.AdditionalDeploymentPageFile = GetDeploymentFileCoreWithVersion(descriptor) + HTM_FILE_EXT;
                    break;
                case DeploymentPageOutputMode.Explicit:
                    descriptor.DeploymentPageFile = MacroManager.ReplaceAllMacros(_buildSettings.DeploymentPageFile, _project, ProjectData);
                    descriptor.AdditionalDeploymentPageFile = "";
                    break;
            }
            ResolveCertificate(descriptor, resolveErrors);
        }

        /// <summary>
        /// Shared by both manifest types through the base descriptor. Nothing is set unless signing
        /// is on, and each failure below records an error while leaving SigningCertificate unset.
        /// </summary>
        private void ResolveCertificate(ManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            descriptor.SignManifests = _buildSettings.SignManifests;
            if (descriptor.SignManifests)
            {
                descriptor.SigningCertificateForceSha1 = _buildSettings.SigningCertificateForceSha1;
                // File mode loads a certificate file with a password. Any other type looks up the
                // certificate by thumbprint in a store. An empty file path or thumbprint selects
                // no certificate and records no error.
                if (_buildSettings.SigningCertificateType== SigningCertificateType.File)
                {
                    if (!string.IsNullOrEmpty(_buildSettings.SigningCertificate))
                    {
                        string signingCertificate = MacroManager.ReplaceAllMacros(_buildSettings.SigningCertificate, _project, ProjectData);
                        if (!File.Exists(signingCertificate))
                        {
                            resolveErrors.Add(new ValidationError("The Signing Certificate file [" + signingCertificate + "] could not be found."));
                        }
                        else
                        {
                            try
                            {
                                // Only CryptographicException is caught, which covers a wrong
                                // password or an unreadable certificate. Other exceptions from the
                                // constructor propagate.
                                descriptor.SigningCertificate = new X509Certificate2(signingCertificate, _buildSettings.SigningCertificatePwd);
                            }
                            catch (System.Security.Cryptography.CryptographicException ex)
                            {
                                resolveErrors.Add(new ValidationError("The Signing Certificate Password is not correct, or the Signing Certificate is invalid. The reported error was:\n\t" + ex.Message));
                            }
                        }
                    }
                }
                else
                if (!string.IsNullOrEmpty(_buildSettings.SigningCertificateThumbprint))
                {
                    // A null return means no matching certificate in the store, which becomes an
                    // error.
                    descriptor.SigningCertificate = X509CertHelper.GetSigningCertificate(_buildSettings.SigningCertificateThumbprint);
                    if (descriptor.SigningCertificate == null)
                    {
                        resolveErrors.Add(new ValidationError("The Signing Certificate could not be found in the store. Ensure the selected certificate is still in the store."));
                    }
                }

                if (!string.IsNullOrEmpty(_buildSettings.SigningCertificateTimestamp))
                {
                    try
                    {
                        // The Uri constructor rejects relative or malformed strings with a
                        // UriFormatException, which is reported rather than thrown.
                        descriptor.SigningCertificateTimestamp = new System.Uri(_buildSettings.SigningCertificateTimestamp);
                    }
                    catch (Exception ex)
                    {
                        resolveErrors.Add(new ValidationError("The Signing Certificate Timestamp URI is not a valid URI. The reported error was:\n\t" + ex.Message));
                    }

                }
            }
        }

        /// <summary>
        /// Application manifests carry no update settings; updates are resolved only on the
        /// deployment descriptor.
        /// </summary>
        private void ResolveUpdateSettings(ApplicationManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
        }

        private void ResolveUpdateSettings(DeploymentManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            // When updates are disabled, the interval, unit, mode and minimum version are left at
            // the descriptor's defaults.
            descriptor.UpdateEnabled = _updateSettings.UpdatesEnabled;
            if (descriptor.UpdateEnabled)
            {
                // Always-check is encoded as an interval of 0; otherwise the configured interval
                // is combined with UpdateUnit.
                descriptor.UpdateInterval = (_updateSettings.AlwaysCheckForUpdates ? 0 : _updateSettings.UpdateInterval);
                descriptor.UpdateUnit = _updateSettings.UpdateIntervalUnit;
                descriptor.UpdateMode = (_updateSettings.ForegroundUpdates ? UpdateMode.Foreground : UpdateMode.Background);
                // Without enforcement, MinimumRequiredVersion stays unset. With
                // EnforceLatestVersion, it equals the version being published, so clients must
                // take this release.
                if (_updateSettings.EnforceMinimumVersion)
                {
                    if (_updateSettings.EnforceLatestVersion)
                    {
                        // always the latest version
                        descriptor.MinimumRequiredVersion = ProjectData.ApplicationVersion.ToString();
                    }
                    else
                    {
                        // set manually
                        descriptor.MinimumRequiredVersion = _project.UpdateSettings.MinimumVersion.ToString();
                    }
                }
            }
        }


        /// <summary>
        /// Deployment manifests list no files; all payload files are resolved on the application
        /// descriptor.
        /// </summary>
        private void ResolveFileInclusionRuleset(DeploymentManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {

        }

        /// <summary>
        /// Copies every file into BuildDirectory and records a BuildFileReference whose SourceFile
        /// is the copied file and whose TargetFile is its path without any ".deploy" suffix. A file
        /// that is missing is still added, with both paths empty.
        /// </summary>
        private void ResolveFileInclusionRuleset(ApplicationManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            string buildSource;
            string buildTarget;
            // Rules are expanded statically, with duplicates removed first when the ruleset
            // requests it.
            foreach (var resolvedFile in ResolveRules(_fileInclusionRuleset.Rules, _fileInclusionRuleset.RemoveDuplicates, resolveErrors, _project))
            {
                BuildFileReference fileRef = new BuildFileReference();
                fileRef.DownloadGroup = resolvedFile.DownloadGroup;
                fileRef.FileType = resolvedFile.FileType;
                DeployFile(descriptor, resolvedFile.File, resolvedFile.InstallDirectory, false, resolveErrors, "Rule " + resolvedFile.RuleName, out buildSource, out buildTarget);
                fileRef.SourceFile = buildSource;
                fileRef.TargetFile = buildTarget;
                fileRef.NotAssembly = resolvedFile.NotAssembly;
                descriptor.AddBuildFileReference(fileRef);
            }

            // Entry Point
            if (_fileInclusionRuleset.ExeFilename.Trim().Length > 0)
            {
                // The entry point, config and icon files are copied to the root of the build
                // directory. If a rule also copied the same file there, the overwrite flag of
                // File.Copy lets the second copy replace it.
                DeployFile(descriptor, MacroManager.ReplaceAllMacros(_fileInclusionRuleset.ExeFilename, _project, ProjectData), "", false, resolveErrors, "Entry Point (.exe)", out buildSource, out buildTarget);
                descriptor.ExeFileTarget = buildTarget;
                descriptor.ExeFileSource = buildSource;
            }

            // Config File
            if (_fileInclusionRuleset.ConfigFilename.Trim().Length > 0)
            {
                // Only the config file may have macros replaced inside its content, controlled by
                // the project property.
                DeployFile(descriptor, MacroManager.ReplaceAllMacros(_fileInclusionRuleset.ConfigFilename, _project, ProjectData), "", _project.Properties.ReplaceMacrosInConfigFile, resolveErrors, "Config File (.config)", out buildSource, out buildTarget);
                descriptor.ConfigFileTarget = buildTarget;
                descriptor.ConfigFileSource = buildSource;
            }

            // Icon File
            if (_fileInclusionRuleset.IconFilename.Trim().Length > 0)
            {
                DeployFile(descriptor, MacroManager.ReplaceAllMacros(_fileInclusionRuleset.IconFilename, _project, ProjectData), "", false, resolveErrors, "Icon File (.ico)", out buildSource, out buildTarget);
                descriptor.IconFileTarget = buildTarget;
                descriptor.IconFileSource = buildSource;
            }
        }

        /// <summary>
        /// Copies installation options onto the application descriptor, deploys association icons
        /// and parses the trust definition.
        /// </summary>
        private void ResolveInstallationSettings(ApplicationManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            descriptor.MinimumDotNetFramework = _installationSettings.MinimumDotNetFramework;
            // The literal "custom" selects the separately stored custom OS version; any other
            // value is used as the version string directly.
            if (_installationSettings.MinimumOSVersion == "custom")
            {
                descriptor.MinimumOSVersion = _installationSettings.MinimumOSVersionCustom.ToString();
            }
            else
            {
                descriptor.MinimumOSVersion = _installationSettings.MinimumOSVersion;
            }
            descriptor.MinimumOSVersionUrl = MacroManager.ReplaceAllMacros(_installationSettings.MinimumOSVersionUrl, _project, ProjectData);
            descriptor.Prerequisites = _installationSettings.Prerequisites;
            descriptor.InstallToMachine = _installationSettings.InstallApplication;
            descriptor.RetainRegFreeComInfo = _installationSettings.RetainRegFreeComInfo;
            descriptor.UseAppNameAsManifestId = _installationSettings.UseAppNameAsManifestId;

            string buildSource;
            string buildTarget;
            // File associations are resolved only for installed applications. Each icon file name
            // is used as stored, without macro replacement, and is copied to the build root.
            if (descriptor.InstallToMachine)
            {
                descriptor.FileAssociations = new List<FileAssociationDescriptor>();
                foreach (ZaldaRo.Configuration.FileAssociation fileAssociation in _installationSettings.FileAssociations)
                {
                    DeployFile(descriptor, fileAssociation.IconFileName, "", false, resolveErrors, "File Association Icon", out buildSource, out buildTarget);
                    FileAssociationDescriptor association = new FileAssociationDescriptor(fileAssociation);
                    association.IconFileTarget = buildTarget;
                    association.IconFileSource = buildSource;
                    descriptor.FileAssociations.Add(association);
                }
            }


            // The stored trust fragment is wrapped in a trustInfo root with the asm.v2 namespace
            // so TrustInfo.Read can parse it from a file.
            string xmlFile = Path.GetTempFileName();
            using (StreamWriter sw = new StreamWriter(xmlFile))
            {
                sw.Write("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sw.Write("<trustInfo xmlns=\"urn:schemas-microsoft-com:asm.v2\" xmlns:asmv2=\"urn:schemas-microsoft-com:asm.v2\">");
                sw.Write(_installationSettings.TrustInfo);
                sw.Write("</trustInfo>");
                sw.Close();
            }
            try
            {
                descriptor.TrustInfo = new TrustInfo();
                // Read errors are caught so a bad fragment becomes a validation error. The
                // descriptor then still holds a TrustInfo object that failed to read.
                descriptor.TrustInfo.Read(xmlFile);
            }
            catch (Exception ex)
            {
                resolveErrors.Add(new ValidationError("Invalid Trust Definition XML. Please check you have entered valid XML and that it specifies a valid set of permissions. The reported error was:\n\t" + ex.Message));
            }
            // The delete runs after the try/catch, so the temporary file is removed whether or not
            // parsing succeeded.
            File.Delete(xmlFile);
        }

        private void ResolveInstallationSettings(DeploymentManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            descriptor.MinimumDotNetFramework = _installationSettings.MinimumDotNetFramework;
            descriptor.TrustUrlParameters = _installationSettings.TrustUrlParams;
            descriptor.InstallToMachine = _installationSettings.InstallApplication;
            descriptor.DisallowUrlActivation = _installationSettings.BlockUrlActivation;
            descriptor.CreateDesktopShortcut = _installationSettings.CreateDesktopShortcut;            
            // The configuration stores an exclusion flag; the descriptor wants the inverse.
            descriptor.IncludeDeploymentUrl = !_installationSettings.ExcludeDeploymentUrl;
            descriptor.RemoveDotAppFromIdentity = _installationSettings.RemoveDotAppFromIdentity;
        }

        private void ResolveProperties(ApplicationManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            ResolvePropertiesCommon(descriptor, resolveErrors);
        }

        private void ResolveProperties(DeploymentManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            ResolvePropertiesCommon(descriptor, resolveErrors);
        }

        private void ResolvePropertiesCommon(ManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            descriptor.IgnoreWarnings = _projectProperties.IgnoreWarnings;
            descriptor.UseDotDeploy = _projectProperties.UseDotDeployExt;
            descriptor.Culture = _projectProperties.Culture;
            // Copies the architecture resolved at construction, so a failed detection yields "".
            descriptor.ProcessorArchitecture = ProjectData.ProcessorArchitecture;
        }
        /// <summary>
        /// Requires descriptor.BuildDirectory to be set. For example, a BuildDirectory of
        /// "C:\Temp\CmDepBuildDir_&lt;guid&gt;", installTo "bin" and source "D:\src\Lib.dll" give a
        /// target of "...\bin\Lib.dll". With UseDotDeployExt, the file is copied as
        /// "...\bin\Lib.dll.deploy", and that path is returned as buildSource.
        /// </summary>
        private void DeployFile(ApplicationManifestDescriptor descriptor, string sourceFile, string installTo, bool replaceMacrosInFile, ValidationErrorCollection resolveErrors, string fileDescription, out string buildSource, out string buildTarget)
        {
            if (!File.Exists(sourceFile))
            {
                resolveErrors.Add(new ValidationError(string.Format("File to deploy [{0}] from [{1}] could not be found", sourceFile, fileDescription)));
                buildSource = "";
                buildTarget = "";
                return;
            }
            // An empty installTo makes Path.Combine return BuildDirectory itself, so the file
            // lands in the root.
            string destinationPath = Path.Combine(descriptor.BuildDirectory, installTo);
            string path = Path.Combine(destinationPath, Path.GetFileName(sourceFile));
            buildTarget = path;
            // The lowercase check avoids appending a second ".deploy" to files that already end
            // that way.
            if (_projectProperties.UseDotDeployExt && !path.ToLower().EndsWith(".deploy"))
            {
                path += ".deploy";
            }
            buildSource = path;
            if (!Directory.Exists(destinationPath))
            {
                Directory.CreateDirectory(destinationPath);
            }
            // Overwriting lets repeated deployments of the same name succeed. Resetting the
            // attributes clears read-only copies so later overwrites, macro rewrites and directory
            // cleanup can modify them.
            File.Copy(sourceFile, path, true);
            File.SetAttributes(path, FileAttributes.Normal);
            if (replaceMacrosInFile)
            {
                // Input and output are the same path, so macros are replaced in place in the
                // copied file; the original source is untouched.
                MacroManager.ReplaceAllMacrosInFile(path, path, _project, ProjectData, null);
            }
        }

        /// <summary>
        /// A public entry that discards errors, for callers that only need the file list.
        /// </summary>
        public static IList<ResolvedFileReference> ResolveRules(IList<FileInclusionRule> rules, bool removeDuplicates, Project project)
        {
            ValidationErrorCollection resolveErrors = new ValidationErrorCollection();
            return ResolveRules(rules, removeDuplicates, resolveErrors, project);
        }

        /// <summary>
        /// Rules are expanded in order and their results concatenated. Duplicate removal runs once
        /// over the combined list, so it works across rules and keeps the earliest occurrence.
        /// </summary>
        private static IList<ResolvedFileReference> ResolveRules(IList<FileInclusionRule> rules, bool removeDuplicates, ValidationErrorCollection resolveErrors, Project project)
        {
            List<ResolvedFileReference> resolvedFiles = new List<ResolvedFileReference>();
            foreach (FileInclusionRule rule in rules)
            {
                resolvedFiles.AddRange(ResolveRule(rule, resolveErrors, project));
            }
            if (removeDuplicates)
            {
                RemoveDuplicateAssemblies(resolvedFiles);
            }
            return resolvedFiles;
        }

        private static IList<ResolvedFileReference> ResolveRule(FileInclusionRule rule, ValidationErrorCollection resolveErrors, Project project)
        {
            switch (rule.IncludeMode)
            {
                case FileIncludeMode.File:
                    return ResolveFileRule(rule, resolveErrors, project);
                case FileIncludeMode.Directory:
                    return ResolveDirectoryRule(rule, resolveErrors, project);
                default:
                    // Unknown modes throw instead of being collected, which stops the whole
                    // resolution.
                    throw new ApplicationException("File Include Mode not supported");
            }
        }

        /// <summary>
        /// Expands a directory rule into one reference per matching file. A missing directory
        /// yields an empty list with no error. ProjectData is re-resolved here, with any detection
        /// errors added to resolveErrors.
        /// </summary>
        private static IList<ResolvedFileReference> ResolveDirectoryRule(FileInclusionRule rule, ValidationErrorCollection resolveErrors, Project project)
        {
            string directory = MacroManager.ReplaceAllMacros(rule.Directory, project, ResolveProjectData(project, resolveErrors));
            List<ResolvedFileReference> resolvedFiles = new List<ResolvedFileReference>();
            if (!Directory.Exists(directory))
            {
                return resolvedFiles;
            }

            SearchOption searchOption = (rule.Recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            List<string> includedFiles = new List<string>();
            // Include patterns are comma-separated and trimmed, as in "*.dll, *.exe". A file
            // matched by two patterns is added twice. A failing pattern records a warning or error
            // and the remaining patterns still run.
            foreach (string includePattern in rule.IncludePattern.Split(','))
            {
                string rulenamestr = " while processing include pattern [" + includePattern + "] for file inclusion rule [" + rule.RuleName + "]. ";
                try
                {
                    includedFiles.AddRange(Directory.GetFiles(directory, includePattern.Trim(), searchOption));
                }
                catch (UnauthorizedAccessException ex)
                {
                    resolveErrors.Add(new ValidationError("Directory not accessible" + rulenamestr + ex.Message, ValidationErrorType.Warning));
                }
                catch (DirectoryNotFoundException ex)
                {
                    resolveErrors.Add(new ValidationError("Directory not found" + rulenamestr + ex.Message, ValidationErrorType.Warning));
                }
                catch (Exception ex)
                {
                    resolveErrors.Add(new ValidationError("Error" + rulenamestr + ex.Message, ValidationErrorType.Error));
                }
            }
            foreach (string file in includedFiles)
            {
                bool excluded = false;
                // A file is excluded as soon as any comma-separated exclude pattern matches its
                // file name; directories are not considered.
                foreach (string excludePattern in rule.ExcludePattern.Split(','))
                {
                    if (!PatternMatches(file, excludePattern.Trim()))
                    {
                        continue;
                    }
                    excluded = true;
                    break;
                }
                if (excluded)
                {
                    continue;
                }
                ResolvedFileReference resolvedFileRef = CreateFileRef(rule);
                resolvedFileRef.File = file;
                resolvedFiles.Add(resolvedFileRef);
                if (!rule.MaintainFolders)
                {
                    continue;
                }
                // Finds the file's folder relative to the rule directory. For example, directory
                // "C:\bin\" and file "C:\bin\sub\a.dll" give "sub\a.dll", then "sub\", then "sub".
                // Files at the top level yield "" and keep the rule's InstallDirectory.
                string relativeDir = file.Substring(directory.TrimEnd('\\', Path.DirectorySeparatorChar).Length + 1);
                string fn = Path.GetFileName(file);
                relativeDir = relativeDir.Substring(0, relativeDir.Length - fn.Length);
                relativeDir = relativeDir.TrimEnd('\\', Path.DirectorySeparatorChar);
                if (relativeDir.Length <= 0)
                {
                    continue;
                }
                // For example, a rule InstallDirectory of "lib" with relative folder "sub" gives
                // "lib\sub".
                resolvedFileRef.InstallDirectory = Path.Combine(resolvedFileRef.InstallDirectory.TrimEnd('\\'), relativeDir);
            }
            return resolvedFiles;
        }

        /// <summary>
        /// Matches a single wildcard pattern against the file name only, case-insensitively and
        /// anchored at both ends. Empty or blank patterns never match, so a trailing comma in the
        /// exclude list excludes nothing.
        /// </summary>
        private static bool PatternMatches(string file, string excludePattern)
        {
            if (string.IsNullOrEmpty(excludePattern) || string.IsNullOrEmpty(excludePattern.Trim()))
            {
                return false;
            }
            string filename = Path.GetFileName(file);
            // These regex metacharacters are escaped so the pattern matches them literally. The
            // wildcards are left out because "*" becomes ".*" and "?" becomes "." below, so
            // "*.pdb" turns into "^.*\.pdb$".
            string specialRegxChars = "\\[^$.|+()";
            for (int i = 0; i < specialRegxChars.Length; ++i)
            {
                char specialChar = specialRegxChars[i];
                excludePattern = excludePattern.Replace(specialChar.ToString(), @"\" + specialChar.ToString());
            }
            excludePattern = excludePattern.Replace("*", ".*");
            // "?" stands for exactly one character. For example, "Test?.dll" matches "Test1.DLL"
            // but not "Test12.dll".
            excludePattern = excludePattern.Replace("?", ".");
            excludePattern = "^" + excludePattern + "$";
            Regex re = new Regex(excludePattern, RegexOptions.IgnoreCase);
            return re.IsMatch(filename);
        }

        /// <summary>
        /// Produces a single reference with the rule's file path macro-expanded. Existence is not
        /// checked here; a missing file is reported later by DeployFile.
        /// </summary>
        private static IList<ResolvedFileReference> ResolveFileRule(FileInclusionRule rule, ValidationErrorCollection resolveErrors, Project project)
        {
            List<ResolvedFileReference> resolvedFiles = new List<ResolvedFileReference>();
            ResolvedFileReference resolvedFileRef = CreateFileRef(rule);
            resolvedFileRef.File = MacroManager.ReplaceAllMacros(rule.File, project, ResolveProjectData(project, resolveErrors));
            resolvedFiles.Add(resolvedFileRef);
            return resolvedFiles;
        }

        /// <summary>
        /// Copies the rule's per-file settings. File is filled in by the caller, and
        /// InstallDirectory may later be extended with a subfolder.
        /// </summary>
        private static ResolvedFileReference CreateFileRef(FileInclusionRule rule)
        {
            return new ResolvedFileReference
            {
                DownloadGroup = rule.DownloadGroup,
                FileType = rule.FileType,
                InstallDirectory = rule.InstallDirectory,
                RuleName = rule.RuleName,
                NotAssembly = rule.NotAssemblies
            };
        }

        /// <summary>
        /// The suffix is fixed per resolver instance, so the application and deployment directories
        /// differ only by prefix. Any existing directory with that name is deleted with its
        /// contents and then recreated empty.
        /// </summary>
        private string CreateTempBuildDir(string dirName)
        {
            // ManifestWriter removes the directory when generating manifests, so we'll 
            // use a random directory name.
            string dir = Path.Combine(Path.GetTempPath(), dirName + "_" + _buildNo);
            if (Directory.Exists(dir))
            {
                FileUtils.DeleteDirectoryAndContents(dir);
            }
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Keeps the first of any files whose full assembly identities are equal, including
        /// version, culture, key token and architecture. Files that are not readable managed
        /// assemblies have a null identity and are never removed.
        /// </summary>
        private static void RemoveDuplicateAssemblies(List<ResolvedFileReference> resolvedFiles)
        {
            for (int i = 0; i < resolvedFiles.Count; i++)
            {
                AssemblyIdentity assemblyIdentity = GetAssemblyIdentity(resolvedFiles[i].File);
                if (assemblyIdentity != null)
                {
                    for (int j = i + 1; j < resolvedFiles.Count; j++)
                    {
                        AssemblyIdentity ai = GetAssemblyIdentity(resolvedFiles[j].File);
                        if (ai != null && assemblyIdentity.GetFullName(AssemblyIdentity.FullNameFlags.All) == ai.GetFullName(AssemblyIdentity.FullNameFlags.All))
                        {
                            // The post-decrement makes the loop recheck index j, which now holds
                            // the element that shifted down after the removal.
                            resolvedFiles.RemoveAt(j--);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any failure, such as a missing file or a native image, maps to null, which callers treat
        /// as "not an assembly".
        /// </summary>
        private static AssemblyIdentity GetAssemblyIdentity(string filename)
        {
            try
            {
                return AssemblyIdentity.FromManagedAssembly(filename);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A GUID in "D" format (hyphenated, 36 characters) gives each resolver its own pair of
        /// temporary build directories.
        /// </summary>
        private readonly string _buildNo = Guid.NewGuid().ToString("D");

        /// <summary>
        /// These fields hold the Project and its settings sections as they were at construction;
        /// the Resolve steps read them.
        /// </summary>
        private readonly Project _project;
        private readonly GeneralInformation _generalInformation;
        private readonly InstallationSettings _installationSettings;
        private readonly UpdateSettings _updateSettings;
        private readonly BuildSettings _buildSettings;
        private readonly FileInclusionRuleset _fileInclusionRuleset;
        private readonly ProjectProperties _projectProperties;
        private readonly ProjectUserOptions _userOptions;
    }
}
