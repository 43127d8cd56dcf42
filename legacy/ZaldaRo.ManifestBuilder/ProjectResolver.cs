/*
 * Turns a Project's settings into an ApplicationManifestDescriptor or a
 * DeploymentManifestDescriptor. Each public resolve method creates the descriptor and runs six
 * overloaded steps in a fixed order: general information, build, update, file inclusion,
 * installation and properties. All steps add problems to one shared ValidationErrorCollection and
 * mostly carry on rather than throw. General information runs first because it sets
 * BuildDirectory, DeploymentUrl and ProductVersion, which later steps read. On the application
 * side, DeployFile copies every included file into a temporary build directory, and the static
 * ResolveRules expands inclusion rules into file references and can drop duplicate assemblies.
 */
#region "Using"

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;
using BrisaLin.Core;
using ZaldaRo.Configuration;
using ZaldaRo.Libraries.Core;

#endregion

namespace ZaldaRo.ManifestBuilder
{
    public class ProjectResolver
    {
        #region "Declarations"

        /// <summary>
        /// The deployment URL must end with this suffix. GetDeploymentFileCore strips exactly its
        /// length from the URL's file name, and the generated deployment manifest names end with
        /// it.
        /// </summary>
        private const string DEP_MANIFEST_EXT = ".application";
        private const string HTM_FILE_EXT = ".htm";

        /// <summary>
        /// The project's setting groups are read once in the constructor. The resolve methods use
        /// these fields, although a few steps read through _project instead.
        /// </summary>
        private Project _project;
        private GeneralInformation _generalInformation;
        private InstallationSettings _installationSettings;
        private UpdateSettings _updateSettings;
        private BuildSettings _buildSettings;
        private FileInclusionRuleset _fileInclusionRuleset;
        private ProjectProperties _projectProperties;
        private ProjectUserOptions _userOptions;

        #endregion

        #region "Construction"

        /// <summary>
        /// public constructor
        /// </summary>
        /// <param name="project">Project</param>
        public ProjectResolver(Project project)
        {
            _project = project;
            _generalInformation = project.GeneralInformation;
            _buildSettings = project.BuildSettings;
            _fileInclusionRuleset = project.FileInclusionRuleset;
            _installationSettings = project.InstallationSettings;
            _updateSettings = project.UpdateSettings;
            _projectProperties = project.Properties;
            _userOptions = project.UserOptions;
        }

        #endregion

        #region "Public Methods"

        /// <summary>
        /// Resolve the project to the descriptor
        /// </summary>
        /// <returns>the resolved descriptor - failure descriptions are addded to resolveErrors</returns>
        public ApplicationManifestDescriptor ResolveApplicationManifest(ValidationErrorCollection resolveErrors)
        {
            ApplicationManifestDescriptor descriptor = new ApplicationManifestDescriptor();

            // The order matters: ResolveGeneralInfo creates BuildDirectory, which
            // ResolveFileInclusionRuleset and ResolveInstallationSettings then copy files into.
            ResolveGeneralInfo(descriptor, resolveErrors);
            ResolveBuildSettings(descriptor, resolveErrors);
            ResolveUpdateSettings(descriptor, resolveErrors);
            ResolveFileInclusionRuleset(descriptor, resolveErrors);
            ResolveInstallationSettings(descriptor, resolveErrors);
            ResolveProperties(descriptor, resolveErrors);

            return descriptor;
        }

        /// <summary>
        /// Resolve the project to the descriptor
        /// </summary>
        /// <returns>the resolved descriptor - failure descriptions are addded to resolveErrors</returns>
        public DeploymentManifestDescriptor ResolveDeploymentManifest(ValidationErrorCollection resolveErrors)
        {
            DeploymentManifestDescriptor descriptor = new DeploymentManifestDescriptor();

            // ResolveGeneralInfo must come before ResolveBuildSettings, because the default
            // deployment page names are built from the DeploymentUrl and ProductVersion it sets.
            // If it stops early, the URL is unset and GetDeploymentFileCore yields an empty core.
            ResolveGeneralInfo(descriptor, resolveErrors);
            ResolveBuildSettings(descriptor, resolveErrors);
            ResolveUpdateSettings(descriptor, resolveErrors);
            ResolveFileInclusionRuleset(descriptor, resolveErrors);
            ResolveInstallationSettings(descriptor, resolveErrors);
            ResolveProperties(descriptor, resolveErrors);

            return descriptor;
        }
        #endregion


        #region "Susidiary Methods"
        /// <summary>
        /// check if the path given is invalid
        /// </summary>
        /// <param name="path">path</param>
        /// <param name="description">description to use in the error message</param>
        /// <param name="resolveErrors">validation error collection</param>
        /// <returns>true when the path is valid</returns>
        private bool CheckPath(string path, string description, ValidationErrorCollection resolveErrors)
        {
            // Path.GetDirectoryName is called only for the exception it throws on a malformed
            // path, and its result is discarded. The exception message is appended to the
            // description, giving for example "Application Manifest File is invalid: ..." and a
            // return of false.
            try
            {
                Path.GetDirectoryName(path);
            }
            catch (Exception ex)
            {
                resolveErrors.Add(new ValidationError(description + " is invalid: " + ex.Message));
                return false;
            }
            return true;
        }

        #region General Information

        /// <summary>
        /// Load in Application Manifest General information from project
        /// </summary>
        /// <param name="descriptor">descriptor to load to</param>
        /// <param name="resolveErrors">errors that occur while trying to load</param>
        private void ResolveGeneralInfo(ApplicationManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            #region "Manifest File And Output Directory"

            // The build directory is created before the early return below, so later steps still
            // have a folder to copy into even when the manifest path is rejected. Any previous
            // contents are deleted first.
            descriptor.BuildDirectory = CreateTempBuildDir("CmDepBuildDir");
            if (_generalInformation.GenerateManifestNames)
            {
                // if we're generating file names then Root the manifest to (publish folder)
                // publishdir/versionnumber/manifestname
                string publishTo = MacroManager.ReplaceAllMacros(_generalInformation.ManifestOutputDirectory, _project);
                descriptor.PublishDirectory = Path.Combine(publishTo, _generalInformation.ApplicationVersion.ToString());
                // The manifest is named after the entry-point file, so App.exe gives
                // App.exe.manifest.
                descriptor.ManifestFilename = Path.GetFileName(_fileInclusionRuleset.ExeFilename) + ".manifest";
            }
            else
            {
                if (!CheckPath(_generalInformation.ApplicationManifestFile, "Application Manifest File", resolveErrors))
                {
                    return;
                }
                // Single File mode - put the file in the manifest output directory user
                // supplied name
                descriptor.PublishDirectory = MacroManager.ReplaceAllMacros(Path.GetDirectoryName(_generalInformation.ApplicationManifestFile), _project);
                descriptor.ManifestFilename = MacroManager.ReplaceAllMacros(Path.GetFileName(_generalInformation.ApplicationManifestFile), _project);
            }

            #endregion General

            descriptor.Description = string.Format("{0} {1} Application Manifest", MacroManager.ReplaceAllMacros(_generalInformation.ApplicationName, _project), _generalInformation.ApplicationVersion.ToString());
            // A version with a major number below 1, or a negative minor or build number, is
            // reported. Resolution still continues and the version is still used.
            if (_generalInformation.ApplicationVersion.MajorVersion < 1 || _generalInformation.ApplicationVersion.MinorVersion < 0 || _generalInformation.ApplicationVersion.BuildNo < 0)
            {
                resolveErrors.Add(new ValidationError(_generalInformation.ApplicationVersion.ToString() + " is not a valid version number"));
            }
            descriptor.ProductVersion = _generalInformation.ApplicationVersion.ToString();
            // Only user-defined macros are replaced in the application name, whereas the other
            // text fields get all macros.
            descriptor.ApplicationName = MacroManager.ReplaceUserDefinedMacros(_generalInformation.ApplicationName, _project);
            descriptor.SuiteName = MacroManager.ReplaceAllMacros(_installationSettings.StartMenuFolder, _project);
        }

        /// <summary>
        /// Load in Deployment Manifest General information from project
        /// </summary>
        /// <param name="descriptor">descriptor to load to</param>
        private void ResolveGeneralInfo(DeploymentManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            // deploy URL needs to end with .application if it's a single file mode then the
            // deployment path is static we need to calculate it here
            if (!_generalInformation.DeploymentUrl.EndsWith(DEP_MANIFEST_EXT))
            {
                // EndsWith here is case-sensitive, so a URL ending in '.APPLICATION' fails as
                // well. Returning leaves every descriptor field unset, BuildDirectory included.
                resolveErrors.Add(new ValidationError("The Deployment URL is used to determine the name of the deployment manifest file, and must therefore end in '.application'"));
                return;
            }
            descriptor.ApplicationName = MacroManager.ReplaceUserDefinedMacros(_generalInformation.ApplicationName, _project);
            descriptor.SuiteName = MacroManager.ReplaceAllMacros(_installationSettings.StartMenuFolder, _project);
            descriptor.CompanyName = MacroManager.ReplaceUserDefinedMacros(_generalInformation.CompanyName, _project);
            descriptor.DeploymentUrl = MacroManager.ReplaceAllMacros(_generalInformation.DeploymentUrl, _project);
            descriptor.ProductVersion = _generalInformation.ApplicationVersion.ToString();
            descriptor.SupportUrl = MacroManager.ReplaceAllMacros(_generalInformation.SupportUrl, _project);
            descriptor.ErrorUrl = MacroManager.ReplaceAllMacros(_generalInformation.ErrorUrl, _project);

            if (_generalInformation.GenerateManifestNames)
            {
                string publishTo = MacroManager.ReplaceAllMacros(_generalInformation.ManifestOutputDirectory, _project);
                descriptor.PublishDirectory = publishTo;
                descriptor.ManifestFilename = GetDeploymentFileCore(descriptor) + DEP_MANIFEST_EXT;
                descriptor.RelativePathToAppManifest = _generalInformation.ApplicationVersion.ToString();
                descriptor.AdditionalManifestFilename = GetDeploymentFileCoreWithVersion(descriptor) + DEP_MANIFEST_EXT;
            }
            else
            {
                // In single-file mode, the publish directory and the name come from the
                // user-supplied deployment manifest path, with macros replaced before the path is
                // split. No versioned copy is named.
                if (!CheckPath(_generalInformation.DeploymentManifestFile, "Deployment Manifest File", resolveErrors))
                {
                    return;
                }
                descriptor.PublishDirectory = Path.GetDirectoryName(MacroManager.ReplaceAllMacros(_generalInformation.DeploymentManifestFile, _project));
                descriptor.ManifestFilename = Path.GetFileName(MacroManager.ReplaceAllMacros(_generalInformation.DeploymentManifestFile, _project));
                descriptor.RelativePathToAppManifest = MacroManager.ReplaceAllMacros(_generalInformation.DepManToAppManPath, _project);
                descriptor.AdditionalManifestFilename = "";
                // When no relative path is given, the directory part of the path from the publish
                // directory to the application manifest is used. If RelativePathTo returned
                // v1\App.exe.manifest, the stored value is v1.
                if (string.IsNullOrEmpty(descriptor.RelativePathToAppManifest))
                {
                    string relativePath = FileUtils.RelativePathTo(descriptor.PublishDirectory, MacroManager.ReplaceAllMacros(_generalInformation.ApplicationManifestFile, _project));
                    descriptor.RelativePathToAppManifest = Path.GetDirectoryName(relativePath);
                }
            }

            // Always use a different temporary directory for tha application manifest
            // builder so that we don't muck up the configureation for the bloody
            // Deployment.
            descriptor.BuildDirectory = CreateTempBuildDir("CmAppBuildDir");

            descriptor.Description = string.Format("{0} {1} Deployment Manifest", descriptor.ApplicationName, descriptor.ProductVersion);
        }

        /// <summary>
        /// Gets the file name core (i.e. without the APPLICATION extension)
        /// </summary>
        /// <param name="descriptor">descripto</param>
        /// <returns>file</returns>
        private string GetDeploymentFileCore(DeploymentManifestDescriptor descriptor)
        {
            string fileName = Path.GetFileName(descriptor.DeploymentUrl);
            if (!string.IsNullOrEmpty(fileName))
            {
                // This relies on the suffix check in ResolveGeneralInfo: the twelve characters of
                // '.application' are cut off, so App.application becomes App.
                return fileName.Substring(0, fileName.Length - DEP_MANIFEST_EXT.Length);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Gets the file name core (i.e. without the HTM or APPLICATION extension), with
        /// version number
        /// </summary>
        /// <param name="descriptor">Deployment Manifest descriptor</param>
        /// <returns>File name core with version append</returns>
        private string GetDeploymentFileCoreWithVersion(DeploymentManifestDescriptor descriptor)
        {
            return GetDeploymentFileCore(descriptor) + "." + descriptor.ProductVersion;
        }

        #endregion

        #region Build Settings

        /// <summary>
        /// Load in Application Manifest Build Settings information from project
        /// </summary>
        /// <param name="descriptor">descriptor to load to</param>
        private void ResolveBuildSettings(ApplicationManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            ResolveCertificate(descriptor, resolveErrors);
        }

        /// <summary>
        /// Load in Deployment Manifest Build Settings information from project
        /// </summary>
        /// <param name="descriptor">descriptor to load to</param>
        private void ResolveBuildSettings(DeploymentManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            // The template depends on the mode. The default is installApp.htm beside the running
            // application, a custom path has its macros replaced, and an empty string means no
            // template.
            switch (_buildSettings.DeploymentPageGenerationMode)
            {
                case DeploymentPageGenerationMode.UseDefaultTemplate:
                    descriptor.DeploymentPageTemplate = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "installApp.htm");
                    break;

                case DeploymentPageGenerationMode.UseCustomTemplate:
                    descriptor.DeploymentPageTemplate = MacroManager.ReplaceAllMacros(_buildSettings.DeploymentPageTemplate, _project);
                    break;

                case DeploymentPageGenerationMode.DontUseTemplate:
                    descriptor.DeploymentPageTemplate = "";
                    break;
            }

            // Default page names follow the deployment manifest, giving App.htm plus the versioned
            // App.1.2.3.4.htm. A custom name gets no versioned copy. A mode not listed here leaves
            // both fields untouched.
            switch (_buildSettings.DeploymentPageOutputMode)
            {
                case DeploymentPageOutputMode.GenerateDefaultName:
                    descriptor.DeploymentPageFile = GetDeploymentFileCore(descriptor) + HTM_FILE_EXT;
                    descriptor.AdditionalDeploymentPageFile = GetDeploymentFileCoreWithVersion(descriptor) + HTM_FILE_EXT;
                    break;

                case DeploymentPageOutputMode.UseCustomName:
                    descriptor.DeploymentPageFile = MacroManager.ReplaceAllMacros(_buildSettings.DeploymentPageFile, _project);
                    descriptor.AdditionalDeploymentPageFile = "";
                    break;
            }

            ResolveCertificate(descriptor, resolveErrors);
        }

        /// <summary>
        /// Load in Application Information with regards to the certificate
        /// </summary>
        /// <param name="descriptor">descriptor to load to</param>
        private void ResolveCertificate(ManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            // This is shared by both manifest kinds. With signing off, no certificate file,
            // timestamp or password is set.
            descriptor.SignManifests = _buildSettings.SignManifests;
            if (descriptor.SignManifests)
            {
                descriptor.SigningCertificateFile = MacroManager.ReplaceAllMacros(_buildSettings.SigningCertificate, _project);
                if (!string.IsNullOrEmpty(_buildSettings.SigningCertificateTimestamp))
                {
                    try
                    {
                        // An invalid timestamp address is recorded as an error and leaves the
                        // timestamp unset. The other certificate settings still resolve.
                        descriptor.SigningCertificateTimestamp = new Uri(_buildSettings.SigningCertificateTimestamp);
                    }
                    catch (Exception ex)
                    {
                        resolveErrors.Add(new ValidationError("The Signing Certificate Timestamp URI is not a valid URI. The reported error was:\n\t" + ex.Message));
                    }
                }

                // The plain-text password is copied character by character into a new
                // SecureString. An empty password leaves the descriptor's password unset.
                if (!string.IsNullOrEmpty(_buildSettings.SigningCertificatePwd))
                {
                    descriptor.SigningCertificatePwd = new SecureString();
                    foreach (char c in _buildSettings.SigningCertificatePwd)
                    {
                        descriptor.SigningCertificatePwd.AppendChar(c);
                    }
                }
            }
        }

        #endregion

        #region Update Settings

        /// <summary>
        /// Load in Application Manifest Update Settings information from project
        /// </summary>
        /// <param name="descriptor">descriptor to load to</param>
        private void ResolveUpdateSettings(ApplicationManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
        }

        /// <summary>
        /// Load in Deployment Manifest Update Settings information from project
        /// </summary>
        /// <param name="descriptor">descriptor to load to</param>
        private void ResolveUpdateSettings(DeploymentManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            // With updates disabled, the interval, unit, mode and minimum version are all left
            // unset.
            descriptor.UpdateEnabled = _updateSettings.UpdatesEnabled;
            if (descriptor.UpdateEnabled)
            {
                // Checking on every start is expressed as an interval of 0.
                descriptor.UpdateInterval = (_updateSettings.AlwaysCheckForUpdates) ? 0 : _updateSettings.UpdateInterval;
                descriptor.UpdateUnit = _updateSettings.UpdateIntervalUnit;
                descriptor.UpdateMode = _updateSettings.ForegroundUpdates ? Microsoft.Build.Tasks.Deployment.ManifestUtilities.UpdateMode.Foreground : Microsoft.Build.Tasks.Deployment.ManifestUtilities.UpdateMode.Background;
                if (_updateSettings.EnforceMinimumVersion)
                {
                    // Enforcing the latest version makes the current application version the
                    // minimum. Otherwise the configured minimum version is used. Without
                    // enforcement no minimum is set.
                    if (_updateSettings.EnforceLatestVersion)
                    {
                        descriptor.MinimumRequiredVersion = _project.GeneralInformation.ApplicationVersion.ToString();
                    }
                    else
                    {
                        descriptor.MinimumRequiredVersion = _project.UpdateSettings.MinimumVersion.ToString();
                    }
                }
            }
        }

        #endregion

        #region File Inclusion Ruleset

        /// <summary>
        /// Load in Deployment Manifest File Inclusion Ruleset information from project
        /// </summary>
        /// <param name="descriptor">descriptor to load to</param>
        private void ResolveFileInclusionRuleset(DeploymentManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
        }

        /// <summary>
        /// Load in Application Manifest File Inclusion Ruleset information from project
        /// </summary>
        /// <param name="descriptor">descriptor to load to</param>
        private void ResolveFileInclusionRuleset(ApplicationManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            string deploySource, deployTarget;

            // Errors from the rules go into resolveErrors, and duplicate removal follows the
            // ruleset's flag.
            IList<ResolvedFileReference> resolvedRefs = ResolveRules(_fileInclusionRuleset.Rules, _fileInclusionRuleset.RemoveDuplicates, resolveErrors, _project);

            foreach (ResolvedFileReference resolvedFile in resolvedRefs)
            {
                BuildFileReference buildReference = new BuildFileReference();

                buildReference.DownloadGroup = resolvedFile.DownloadGroup;
                buildReference.FileType = resolvedFile.FileType;
                // Each resolved file is copied into the build directory under its install
                // directory. If the file is missing, the error is recorded and the reference is
                // still added, with an empty source and target.
                DeployFile(descriptor, resolvedFile.File, resolvedFile.InstallDirectory, false, resolveErrors, out deploySource, out deployTarget);
                // SourceFile takes the path that was actually written, which may end in .deploy,
                // while TargetFile keeps the name without that suffix.
                buildReference.SourceFile = deploySource;
                buildReference.TargetFile = deployTarget;

                descriptor.AddBuildFileReference(buildReference);
            }

            // The entry-point, config and icon files each go to the root of the build directory,
            // and only when their setting is not blank.
            if (_fileInclusionRuleset.ExeFilename.Trim().Length > 0)
            {
                DeployFile(descriptor, MacroManager.ReplaceAllMacros(_fileInclusionRuleset.ExeFilename, _project), "", false, resolveErrors, out deploySource, out deployTarget);
                descriptor.ExeFileTarget = deployTarget;
                descriptor.ExeFileSource = deploySource;
            }

            if (_fileInclusionRuleset.ConfigFilename.Trim().Length > 0)
            {
                // Only the config file can have macros replaced inside its copied contents, and
                // only when the project's ReplaceMacrosInConfigFile is set.
                DeployFile(descriptor, MacroManager.ReplaceAllMacros(_fileInclusionRuleset.ConfigFilename, _project), "", _project.Properties.ReplaceMacrosInConfigFile, resolveErrors, out deploySource, out deployTarget);
                descriptor.ConfigFileTarget = deployTarget;
                descriptor.ConfigFileSource = deploySource;
            }

            if (_fileInclusionRuleset.IconFilename.Trim().Length > 0)
            {
                DeployFile(descriptor, MacroManager.ReplaceAllMacros(_fileInclusionRuleset.IconFilename, _project), "", false, resolveErrors, out deploySource, out deployTarget);
                descriptor.IconFileTarget = deployTarget;
                descriptor.IconFileSource = deploySource;
            }
        }

        #endregion

        #region Installation Settings

        /// <summary>
        /// Load in Application Manifest Installation Settings information from project
        /// </summary>
        /// <param name="descriptor">descriptor to load to</param>
        private void ResolveInstallationSettings(ApplicationManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            descriptor.MinimumDotNetFramework = _installationSettings.MinimumDotNetFramework;
            // The literal value "custom" selects the separately stored custom version. Any other
            // value is used as the OS version string itself.
            if (_installationSettings.MinimumOSVersion == "custom")
            {
                descriptor.MinimumOSVersion = _installationSettings.MinimumOSVersionCustom.ToString();
            }
            else
            {
                descriptor.MinimumOSVersion = _installationSettings.MinimumOSVersion;
            }
            descriptor.MinimumOSVersionUrl = MacroManager.ReplaceAllMacros(_installationSettings.MinimumOSVersionUrl, _project);
            descriptor.Prerequisites = _installationSettings.Prerequisites;
            descriptor.InstallToMachine = _installationSettings.InstallApplication;
            descriptor.RetainRegFreeComInfo = _installationSettings.RetainRegFreeComInfo;
            // File associations are resolved only for applications installed to the machine;
            // otherwise the list stays unset. Each icon file is copied like any other deployed
            // file, using its stored path without macro replacement.
            if (descriptor.InstallToMachine)
            {
                descriptor.FileAssociations = new List<FileAssociationDescriptor>();
                string buildSource, buildTarget;
                FileAssociationDescriptor fileAssDesc;
                foreach (ZaldaRo.Configuration.FileAssociation fileass in _installationSettings.FileAssociations)
                {
                    DeployFile(descriptor, fileass.IconFileName, "", false, resolveErrors, out buildSource, out buildTarget);
                    fileAssDesc = new FileAssociationDescriptor(fileass);
                    fileAssDesc.IconFileTarget = buildTarget;
                    fileAssDesc.IconFileSource = buildSource;
                    descriptor.FileAssociations.Add(fileAssDesc);
                }
            }

            // The user's trust XML is only a fragment. It is therefore wrapped in a trustInfo root
            // in the asm.v2 namespace and written to a temporary file for TrustInfo.Read to parse.
            string tempFileName = Path.GetTempFileName();
            using (StreamWriter writer = new StreamWriter(tempFileName))
            {
                writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                writer.Write("<trustInfo xmlns=\"urn:schemas-microsoft-com:asm.v2\" xmlns:asmv2=\"urn:schemas-microsoft-com:asm.v2\">");
                writer.Write(_installationSettings.TrustInfo);
                writer.Write("</trustInfo>");
                writer.Close();
            }
            // A parse failure is recorded rather than thrown, so the temporary file is deleted
            // below in either case.
            try
            {
                descriptor.TrustInfo = new TrustInfo();
                descriptor.TrustInfo.Read(tempFileName);
            }
            catch (Exception ex)
            {
                resolveErrors.Add(new ValidationError("Invalid Trust Definition XML. Please check you have entered valid XML and that it specifies a valid set of permissions. The reported error was:\n\t" + ex.Message));
            }
            File.Delete(tempFileName);
        }

        /// <summary>
        /// Load in Deployment Manifest Installation Settings information from project
        /// </summary>
        /// <param name="descriptor">descriptor to load to</param>
        private void ResolveInstallationSettings(DeploymentManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            descriptor.MinimumDotNetFramework = _installationSettings.MinimumDotNetFramework;
            descriptor.TrustUrlParameters = _installationSettings.TrustUrlParams;
            descriptor.InstallToMachine = _installationSettings.InstallApplication;
            descriptor.DisallowUrlActivation = _installationSettings.BlockUrlActivation;
            descriptor.CreateDesktopShortcut = _installationSettings.CreateDesktopShortcut;
            // IncludeDeploymentUrl is the inverse of the stored exclude flag.
            descriptor.IncludeDeploymentUrl = !_installationSettings.ExcludeDeploymentUrl;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Load in Application Manifest Properties information from project
        /// </summary>
        /// <param name="descriptor">descriptor to load to</param>
        private void ResolveProperties(ApplicationManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            ResolvePropertiesCommon(descriptor, resolveErrors);
        }

        /// <summary>
        /// Load in Deployment Manifest Proerties information from project
        /// </summary>
        /// <param name="descriptor">descriptor to load to</param>
        private void ResolveProperties(DeploymentManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            ResolvePropertiesCommon(descriptor, resolveErrors);
        }

        /// <summary>
        /// This part of the Properties resolver handles items common to both the app and
        /// dep manifests
        /// </summary>
        /// <param name="descriptor">manifest to resolve to</param>
        /// <param name="resolveErrors">validation errors captured here</param>
        private void ResolvePropertiesCommon(ManifestDescriptor descriptor, ValidationErrorCollection resolveErrors)
        {
            descriptor.IgnoreWarnings = _projectProperties.IgnoreWarnings;
            descriptor.UseDotDeploy = _projectProperties.UseDotDeployExt;
            descriptor.Culture = _projectProperties.Culture;

            // With detection on, the architecture is read from the entry-point assembly's metadata
            // and mapped to a lower-case name. Otherwise the project's chosen processor is used as
            // it is.
            if (_projectProperties.DetectProcessor)
            {
                ValidationError detectionError = new ValidationError("Unable to detect Processor Architecture from the Entry Point file. Please set the processor manually in Project -> Properties on the main menu.");
                try
                {
                    string exeFile = MacroManager.ReplaceAllMacros(_fileInclusionRuleset.ExeFilename, _project);
                    AssemblyName assembly = AssemblyName.GetAssemblyName(exeFile);
                    switch (assembly.ProcessorArchitecture)
                    {
                        case ProcessorArchitecture.Amd64:
                            descriptor.ProcessorArchitecture = "amd64";
                            break;

                        case ProcessorArchitecture.IA64:
                            descriptor.ProcessorArchitecture = "ia64";
                            break;

                        case ProcessorArchitecture.MSIL:
                            descriptor.ProcessorArchitecture = "msil";
                            break;

                        case ProcessorArchitecture.X86:
                            descriptor.ProcessorArchitecture = "x86";
                            break;

                        // Any other architecture, such as None, leaves the field unset and records
                        // the one shared error.
                        default:
                            resolveErrors.Add(detectionError);
                            break;
                    }
                }
                catch
                {
                    // A missing, unreadable or unmanaged entry-point file makes GetAssemblyName
                    // throw, which records the same error.
                    resolveErrors.Add(detectionError);
                }
            }
            else
            {
                descriptor.ProcessorArchitecture = _projectProperties.Processor;
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Copies one file into the build directory and reports two paths. buildTarget is the
        /// file's place in the build directory, and buildSource is the path actually written, which
        /// gets a .deploy suffix when the project uses one. For BuildDirectory C:\Tmp\B, installTo
        /// lib and source D:\src\a.dll with the suffix on, buildTarget is C:\Tmp\B\lib\a.dll and
        /// buildSource is C:\Tmp\B\lib\a.dll.deploy. A missing source records an error and returns
        /// both paths as empty strings.
        /// </summary>
        private void DeployFile(ApplicationManifestDescriptor descriptor, string sourceFile, string installTo, bool replaceMacrosInFile, ValidationErrorCollection resolveErrors, out string buildSource, out string buildTarget)
        {
            if (!File.Exists(sourceFile))
            {
                resolveErrors.Add(new ValidationError(string.Format("File to deploy [{0}] could not be found", sourceFile)));
                buildSource = "";
                buildTarget = "";
                return;
            }

            string fileTargetDir = Path.Combine(descriptor.BuildDirectory, installTo);
            string fileTarget = Path.Combine(fileTargetDir, Path.GetFileName(sourceFile));
            buildTarget = fileTarget;

            if (_projectProperties.UseDotDeployExt)
            {
                // The lower-cased check keeps a name that already ends in .deploy or .DEPLOY from
                // getting a second suffix.
                if (!fileTarget.ToLower().EndsWith(".deploy"))
                {
                    fileTarget = fileTarget + ".deploy";
                }
            }

            buildSource = fileTarget;

            if (!Directory.Exists(fileTargetDir))
            {
                Directory.CreateDirectory(fileTargetDir);
            }

            // An existing copy is overwritten, so a file deployed twice to the same place keeps
            // only the last copy.
            File.Copy(sourceFile, fileTarget, true);

            if (replaceMacrosInFile)
            {
                // Macros are replaced in place in the copied file, so the source file stays
                // unchanged.
                MacroManager.ReplaceAllMacrosInFile(fileTarget, fileTarget, _project, null);
            }
        }

        /// <summary>
        /// This is the entry for callers that only need the expanded file list. Errors are
        /// collected into a throwaway collection and discarded.
        /// </summary>
        public static IList<ResolvedFileReference> ResolveRules(IList<FileInclusionRule> rules, bool removeDuplicates, Project project)
        {
            ValidationErrorCollection ve = new ValidationErrorCollection();
            return ResolveRules(rules, removeDuplicates, ve, project);
        }

        /// <summary>
        /// Rule results are joined in rule order, so duplicate removal keeps the first occurrence
        /// in that order.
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
                case FileIncludeMode.Directory:
                    return ResolveDirectoryRule(rule, resolveErrors, project);

                case FileIncludeMode.File:
                    return ResolveFileRule(rule, resolveErrors, project);

                // An unknown mode throws instead of being recorded, so the exception escapes the
                // resolve methods.
                default:
                    throw new ApplicationException("File Include Mode not supported");
            }
        }

        private static IList<ResolvedFileReference> ResolveDirectoryRule(FileInclusionRule rule, ValidationErrorCollection resolveErrors, Project project)
        {
            string rootDir = MacroManager.ReplaceAllMacros(rule.Directory, project);
            List<ResolvedFileReference> resolvedFiles = new List<ResolvedFileReference>();
            // A missing directory contributes no files and no error.
            if (!Directory.Exists(rootDir))
            {
                return resolvedFiles;
            }
            SearchOption recursive = (rule.Recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            List<string> fileList = new List<string>();
            // Include patterns are comma-separated and searched one at a time, so a file matched
            // by two patterns appears twice in the list.
            foreach (string pattern in rule.IncludePattern.Split(new char[] { ',' }))
            {
                fileList.AddRange(Directory.GetFiles(rootDir, pattern.Trim(), recursive));
            }
            foreach (string file in fileList)
            {
                bool exclude = false;
                // Exclusion tests only the file name against each comma-separated exclude pattern,
                // and the first match excludes the file.
                foreach (string pattern in rule.ExcludePattern.Split(new char[] { ',' }))
                {
                    if (PatternMatches(file, pattern.Trim()))
                    {
                        exclude = true;
                        break;
                    }
                }
                if (!exclude)
                {
                    ResolvedFileReference fileRef = CreateFileRef(rule);
                    fileRef.File = file;
                    resolvedFiles.Add(fileRef);
                    if (rule.MaintainFolders)
                    {
                        // Rebuilds the file's subfolder under the rule's install directory. With
                        // rootDir C:\src\ and file C:\src\sub\x\a.dll, the trimmed root has 6
                        // characters, so skipping 7 leaves sub\x\a.dll. Dropping a.dll and the
                        // trailing backslash gives sub\x, and the install directory bin becomes
                        // bin\sub\x. A file directly in the root leaves the install directory as
                        // it is.
                        string dir = file.Substring(rootDir.TrimEnd(new char[] { '\\' }).Length + 1);
                        string fileName = Path.GetFileName(file);
                        dir = dir.Substring(0, dir.Length - fileName.Length);
                        dir = dir.TrimEnd(new char[] { '\\' });
                        if (dir.Length > 0)
                        {
                            fileRef.InstallDirectory = Path.Combine(fileRef.InstallDirectory.TrimEnd(new char[] { '\\' }), dir);
                        }
                    }
                }
            }
            return resolvedFiles;
        }

        private static bool PatternMatches(string file, string excludePattern)
        {
            // A blank pattern never excludes anything. This also covers an empty exclude setting,
            // because splitting it yields one empty pattern.
            if (string.IsNullOrEmpty(excludePattern) || string.IsNullOrEmpty(excludePattern.Trim()))
            {
                return false;
            }
            string fileName = Path.GetFileName(file);
            // Escapes the regex metacharacters so an exclude pattern is read as a literal file
            // name, apart from '*' and '?'. The backslash must come first in this list, or the
            // backslashes added for the other characters would be escaped again.
            foreach (char c in "\\[^$.|+()")
            {
                excludePattern = excludePattern.Replace(c.ToString(), "\\" + c.ToString());
            }
            // '*' matches any run of characters and '?' any one character. The anchors make the
            // whole file name match, so "*.pdb" excludes "a.pdb" but not "a.pdb.bak".
            excludePattern = excludePattern.Replace("*", ".*");
            excludePattern = excludePattern.Replace("?", ".");
            excludePattern = "^" + excludePattern + "$";
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(excludePattern);
            // The match is case-sensitive, so *.PDB does not exclude a.pdb.
            return r.IsMatch(fileName);
        }

        private static IList<ResolvedFileReference> ResolveFileRule(FileInclusionRule rule, ValidationErrorCollection resolveErrors, Project project)
        {
            List<ResolvedFileReference> resolvedFiles = new List<ResolvedFileReference>();

            // A file rule names one path after macro replacement. Whether that file exists is
            // checked only later, in DeployFile.
            var rf = CreateFileRef(rule);
            rf.File = MacroManager.ReplaceAllMacros(rule.File, project);
            resolvedFiles.Add(rf);
            return resolvedFiles;
        }

        /// <summary>
        /// Copies the rule's download group, file type, install directory and name into a new
        /// reference; the caller sets File.
        /// </summary>
        private static ResolvedFileReference CreateFileRef(FileInclusionRule rule)
        {
            ResolvedFileReference rfr = new ResolvedFileReference();
            rfr.DownloadGroup = rule.DownloadGroup;
            rfr.FileType = rule.FileType;
            rfr.InstallDirectory = rule.InstallDirectory;
            rfr.RuleName = rule.RuleName;
            return rfr;
        }

        private static string CreateTempBuildDir(string dirName)
        {
            // Uses a fixed folder name under the user's temp path. An existing folder is deleted
            // with all its contents before it is recreated empty.
            string tempDir = Path.Combine(Path.GetTempPath(), dirName);
            if (Directory.Exists(tempDir))
            {
                FileUtils.DeleteDirectoryAndContents(tempDir);
            }
            Directory.CreateDirectory(tempDir);
            return tempDir;
        }

        /// <summary>
        /// A pairwise scan that keeps the first of each group of managed assemblies with an
        /// identical full identity. Files that are not managed assemblies are never removed.
        /// </summary>
        private static void RemoveDuplicateAssemblies(List<ResolvedFileReference> resolvedFiles)
        {
            for (int i = 0; i < resolvedFiles.Count; ++i)
            {
                ResolvedFileReference fileI = resolvedFiles[i];
                AssemblyIdentity assemblyI = GetAssemblyIdentity(fileI.File);
                if (assemblyI != null)
                {
                    for (int j = i + 1; j < resolvedFiles.Count; ++j)
                    {
                        ResolvedFileReference fileJ = resolvedFiles[j];
                        AssemblyIdentity assemblyJ = GetAssemblyIdentity(fileJ.File);
                        if (assemblyJ != null)
                        {
                            // The full name with all optional parts is compared, so two files that
                            // differ only in version are both kept.
                            if (assemblyI.GetFullName(AssemblyIdentity.FullNameFlags.All) == assemblyJ.GetFullName(AssemblyIdentity.FullNameFlags.All))
                            {
                                // After a removal the next item shifts into index j, so j is
                                // decremented to examine that item on the next pass.
                                resolvedFiles.RemoveAt(j--);
                            }
                        }
                    }
                }
            }
        }

        private static AssemblyIdentity GetAssemblyIdentity(string filename)
        {
            // Any failure to read an identity yields null, which RemoveDuplicateAssemblies treats
            // as a file to leave in place.
            try
            {
                return AssemblyIdentity.FromManagedAssembly(filename);
            }
            catch
            {
                // not a managed file, that's ok.
                return null;
            }
        }
    }
}
