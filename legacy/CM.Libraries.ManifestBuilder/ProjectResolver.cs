/*
 * Turns a project's configuration into the descriptor objects for a ClickOnce application manifest
 * and a deployment manifest, and copies the files to be deployed into temporary build folders.
 * ResolveProjectData works out the application version and processor architecture first, either
 * read from the entry point assembly or taken from the settings. Each Resolve…Manifest method then
 * fills a fresh descriptor through a fixed sequence of section resolvers that share the cached
 * project sections and ProjectData. Problems are added to the caller's ValidationErrorCollection
 * rather than thrown, so a descriptor can come back partly filled.
 */
using ZaldaRo.Configuration;
using ZaldaRo.Libraries.Core;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;
using BrisaLin.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Text.RegularExpressions;

namespace CM.Libraries.ManifestBuilder {
	public class ProjectResolver {
		/// <summary>
		/// Twelve characters long; GetDeploymentFileCore strips exactly this many characters from
		/// the end of the deployment URL's file name.
		/// </summary>
		const string DEP_MANIFEST_EXT = ".application";
		const string HTM_FILE_EXT = ".htm";

		/// <summary>
		/// The project and its sections are cached here by the constructor so that every instance
		/// resolver reads the same objects.
		/// </summary>
		Project _project;
		GeneralInformation _generalInformation;
		InstallationSettings _installationSettings;
		UpdateSettings _updateSettings;
		BuildSettings _buildSettings;
		FileInclusionRuleset _fileInclusionRuleset;
		ProjectProperties _projectProperties;
		ProjectUserOptions _userOptions;

		/// <summary>
		/// Set once in the constructor and read by nearly every resolver, both for macro expansion
		/// and for the version and processor values.
		/// </summary>
		public ResolvedProjectData ProjectData { get; private set; }

		public ProjectResolver(Project project, ValidationErrorCollection resolveErrors) {
			_project = project;
			// ResolveProjectData is static and reads the project directly, so it does not depend
			// on the section fields assigned below it. Its detection errors go into the caller's
			// collection.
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
		/// The version is resolved before the processor and stored first, so macros in the exe file
		/// name see the version when the processor step expands them. A null collection is replaced
		/// by a new one that is not returned, so those errors are dropped.
		/// </summary>
		public static ResolvedProjectData ResolveProjectData(Project project, ValidationErrorCollection resolveErrors = null) {
			ResolvedProjectData resolvedData = new ResolvedProjectData();
			resolvedData.ApplicationVersion = ResolveApplicationVersion(project, resolvedData, resolveErrors ?? new ValidationErrorCollection());
			resolvedData.ProcessorArchitecture = ResolveProcessorArchitecture(project, resolvedData, resolveErrors ?? new ValidationErrorCollection());

			return resolvedData;
		}

		static string ResolveApplicationVersion(Project project, ResolvedProjectData projectData, ValidationErrorCollection resolveErrors) {
			if (project.GeneralInformation.AutoDetectMainExeVersion) {
				try {
					// The exe path can contain macros. They are expanded against the partly built
					// projectData, which has no version assigned by this code yet.
					String exePath = MacroManager.ReplaceAllMacros(project.FileInclusionRuleset.ExeFilename, project, projectData);
					var exeName = AssemblyName.GetAssemblyName(exePath);
					return exeName.Version.ToString();
				} catch {
					resolveErrors.Add(new ValidationError("Unable to detect Application Version from the Entry Point file. Please set the version manually in the General settings tab."));
					return "";
				}
			} else {
				return project.GeneralInformation.ApplicationVersion.ToString();
			}
		}

		/// <summary>
		/// Maps the entry point's architecture to the lowercase names used in manifests. Any other
		/// value, such as None, or a failed read, yields an empty string plus the same error. With
		/// detection off, it returns the configured value unchanged.
		/// </summary>
		static string ResolveProcessorArchitecture(Project project, ResolvedProjectData projectData, ValidationErrorCollection resolveErrors) {
			if (project.Properties.DetectProcessor) {
				var detectionError = new ValidationError("Unable to detect Processor Architecture from the Entry Point file. Please set the processor manually in Project -> Properties on the main menu.");
				try {
					String exePath = MacroManager.ReplaceAllMacros(project.FileInclusionRuleset.ExeFilename, project, projectData);
					var exeName = AssemblyName.GetAssemblyName(exePath);
					switch (exeName.ProcessorArchitecture) {
						case ProcessorArchitecture.Amd64:
							return "amd64";
						case ProcessorArchitecture.IA64:
							return "ia64";
						case ProcessorArchitecture.MSIL:
							return "msil";
						case ProcessorArchitecture.X86:
							return "x86";
						default:
							resolveErrors.Add(detectionError);
							return "";
					}
				} catch {
					resolveErrors.Add(detectionError);
					return "";
				}
			} else {
				return project.Properties.Processor;
			}
		}

		/// <summary>
		/// The order matters. ResolveGeneralInfo creates BuildDirectory, which DeployFile needs
		/// later in the file inclusion and installation steps.
		/// </summary>
		public ApplicationManifestDescriptor ResolveApplicationManifest(ValidationErrorCollection resolveErrors) {
			// build the application manifest properties
			ApplicationManifestDescriptor desc = new ApplicationManifestDescriptor();
			ResolveGeneralInfo(desc, resolveErrors);
			ResolveBuildSettings(desc, resolveErrors);
			ResolveUpdateSettings(desc, resolveErrors);
			ResolveFileInclusionRuleset(desc, resolveErrors);
			ResolveInstallationSettings(desc, resolveErrors);
			ResolveProperties(desc, resolveErrors);
			return desc;
		}

		/// <summary>
		/// ResolveGeneralInfo must run first, because ResolveBuildSettings derives the page file
		/// names from the DeploymentUrl and ProductVersion it sets.
		/// </summary>
		public DeploymentManifestDescriptor ResolveDeploymentManifest(ValidationErrorCollection resolveErrors) {
			// build the deployment manifest properties
			DeploymentManifestDescriptor desc = new DeploymentManifestDescriptor();
			ResolveGeneralInfo(desc, resolveErrors);
			ResolveBuildSettings(desc, resolveErrors);
			ResolveUpdateSettings(desc, resolveErrors);
			ResolveFileInclusionRuleset(desc, resolveErrors);
			ResolveInstallationSettings(desc, resolveErrors);
			ResolveProperties(desc, resolveErrors);
			return desc;
		}

		/// <summary>
		/// Only checks that Path.GetDirectoryName accepts the string. It does not check whether the
		/// file or folder exists. A failure adds "&lt;description&gt; is invalid: &lt;message&gt;"
		/// and returns false.
		/// </summary>
		bool CheckPath(string path, string description, ValidationErrorCollection resolveErrors) {
			try {
				Path.GetDirectoryName(path);
			} catch (Exception ex) {
				resolveErrors.Add(new ValidationError(description + " is invalid: " + ex.Message));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Resolves Application Information fileds
		/// </summary>
		/// <param name="descriptor"></param>
		void ResolveGeneralInfo(ApplicationManifestDescriptor descriptor, ValidationErrorCollection resolveErrors) {
			// The build folder is created first, so the later DeployFile calls have it even when
			// the path check below fails and the method returns early.
			descriptor.BuildDirectory = CreateTempBuildDir("CmDepBuildDir");
			// Generated names: the publish folder is the expanded output folder plus the version,
			// for example Output\1.0.0.0. This matches the RelativePathToAppManifest that the
			// deployment manifest uses in the same mode.
			if (_generalInformation.GenerateManifestNames) {
				string relativePathFromOutputDir = MacroManager.ReplaceAllMacros(_generalInformation.ManifestOutputDirectory, _project, ProjectData);
				descriptor.PublishDirectory = Path.Combine(relativePathFromOutputDir, ProjectData.ApplicationVersion);
				// The name is built from the raw ExeFilename without macro expansion, for example
				// App.exe becomes App.exe.manifest.
				descriptor.ManifestFilename = Path.GetFileName(_fileInclusionRuleset.ExeFilename) + ".manifest";
			} else {
				if (!CheckPath(_generalInformation.ApplicationManifestFile, "Application Manifest File", resolveErrors))
					return;
				// The manual path is split into folder and file name first, and each part is then
				// macro-expanded separately.
				descriptor.PublishDirectory = MacroManager.ReplaceAllMacros(Path.GetDirectoryName(_generalInformation.ApplicationManifestFile), _project, ProjectData);
				descriptor.ManifestFilename = MacroManager.ReplaceAllMacros(Path.GetFileName(_generalInformation.ApplicationManifestFile), _project, ProjectData);
			}
			// manifest properties
			descriptor.Description = String.Format("{0} {1} Application Manifest", MacroManager.ReplaceAllMacros(_generalInformation.ApplicationName, _project, ProjectData), ProjectData.ApplicationVersion);
			if (!_generalInformation.AutoDetectMainExeVersion) {
				// Only checked when the version is entered by hand. A major number of 0, as in
				// 0.9.0, is reported as invalid, but resolving continues.
				if (_generalInformation.ApplicationVersion.MajorVersion < 1 || _generalInformation.ApplicationVersion.MinorVersion < 0 || _generalInformation.ApplicationVersion.BuildNo < 0) {
					resolveErrors.Add(new ValidationError(_generalInformation.ApplicationVersion.ToString() + " is not a valid version number"));
				}
			}
			// The name and publisher expand only user-defined macros, while Description above
			// expands all macros in the same name.
			descriptor.ApplicationName = MacroManager.ReplaceUserDefinedMacros(_generalInformation.ApplicationName, _project);
			descriptor.SuiteName = MacroManager.ReplaceAllMacros(_installationSettings.StartMenuFolder, _project, ProjectData);
			descriptor.Publisher = MacroManager.ReplaceUserDefinedMacros(_generalInformation.CompanyName, _project);
			descriptor.ProductVersion = ProjectData.ApplicationVersion;
			descriptor.SupportUrl = MacroManager.ReplaceAllMacros(_generalInformation.SupportUrl, _project, ProjectData);
			descriptor.ErrorUrl = MacroManager.ReplaceAllMacros(_generalInformation.ErrorUrl, _project, ProjectData);
		}

		/// <summary>
		/// Resolves Application Information fileds
		/// </summary>
		/// <param name="descriptor"></param>
		void ResolveGeneralInfo(DeploymentManifestDescriptor descriptor, ValidationErrorCollection resolveErrors) {
			// manifest properties
			descriptor.ApplicationName = MacroManager.ReplaceUserDefinedMacros(_generalInformation.ApplicationName, _project);
			// Fills the deployment descriptor. It returns early without setting PublishDirectory,
			// ManifestFilename or BuildDirectory when the deployment URL does not end in
			// .application, or when the manual manifest path fails CheckPath.
			descriptor.SuiteName = MacroManager.ReplaceAllMacros(_installationSettings.StartMenuFolder, _project, ProjectData);
			descriptor.Publisher = MacroManager.ReplaceUserDefinedMacros(_generalInformation.CompanyName, _project);
			descriptor.ProductVersion = ProjectData.ApplicationVersion;
			descriptor.SupportUrl = MacroManager.ReplaceAllMacros(_generalInformation.SupportUrl, _project, ProjectData);
			descriptor.ErrorUrl = MacroManager.ReplaceAllMacros(_generalInformation.ErrorUrl, _project, ProjectData);
			descriptor.DeploymentUrl = MacroManager.ReplaceAllMacros(_generalInformation.DeploymentUrl, _project, ProjectData);
			// The check is case-sensitive, so a URL ending in ".APPLICATION" is rejected.
			if (!descriptor.DeploymentUrl.EndsWith(DEP_MANIFEST_EXT)) {
				resolveErrors.Add(new ValidationError("The Deployment URL is used to determine the name of the deployment manifest file, and must therefore end in '.application'"));
				return;
			}
			// publish properties
			if (_generalInformation.GenerateManifestNames) {
				string relativePathFromOutputDir = MacroManager.ReplaceAllMacros(_generalInformation.ManifestOutputDirectory, _project, ProjectData);
				descriptor.PublishDirectory = relativePathFromOutputDir;
				descriptor.ManifestFilename = GetDeploymentFileCore(descriptor) + DEP_MANIFEST_EXT;
				descriptor.RelativePathToAppManifest = ProjectData.ApplicationVersion;
				descriptor.AdditionalManifestFilename = GetDeploymentFileCoreWithVersion(descriptor) + DEP_MANIFEST_EXT;
			} else {
				if (!CheckPath(_generalInformation.DeploymentManifestFile, "Deployment Manifest File", resolveErrors))
					return;
				descriptor.PublishDirectory = Path.GetDirectoryName(MacroManager.ReplaceAllMacros(_generalInformation.DeploymentManifestFile, _project, ProjectData));
				descriptor.ManifestFilename = Path.GetFileName(MacroManager.ReplaceAllMacros(_generalInformation.DeploymentManifestFile, _project, ProjectData));
				// An explicit deployment-to-application path wins. When it is empty, the fallback
				// below takes the folder part of the relative path from the publish folder to the
				// application manifest file.
				descriptor.RelativePathToAppManifest = MacroManager.ReplaceAllMacros(_generalInformation.DepManToAppManPath, _project, ProjectData);
				descriptor.AdditionalManifestFilename = "";
				if (string.IsNullOrEmpty(descriptor.RelativePathToAppManifest)) {
					string relPath = FileUtils.RelativePathTo(descriptor.PublishDirectory, MacroManager.ReplaceAllMacros(_generalInformation.ApplicationManifestFile, _project, ProjectData));
					descriptor.RelativePathToAppManifest = Path.GetDirectoryName(relPath);
				}
			}
			// Uses a different fixed temp folder name from the application manifest's, so
			// resolving both manifests does not wipe the other's folder.
			descriptor.BuildDirectory = CreateTempBuildDir("CmAppBuildDir");
			// manifest properties
			descriptor.Description = String.Format("{0} {1} Deployment Manifest", descriptor.ApplicationName, descriptor.ProductVersion);
		}

		/// <summary>
		/// Strips the last twelve characters from the URL's file name; this relies on
		/// ResolveGeneralInfo having already checked the .application ending. Returns an empty
		/// string when the URL has no file name part.
		/// </summary>
		string GetDeploymentFileCore(DeploymentManifestDescriptor descriptor) {
			string manifestFileName = Path.GetFileName(descriptor.DeploymentUrl);
			if (!string.IsNullOrEmpty(manifestFileName)) {
				return manifestFileName.Substring(0, manifestFileName.Length - DEP_MANIFEST_EXT.Length);
			}
			return "";
		}

		/// <summary>
		/// Appends the product version with a dot, for example MyApp becomes MyApp.1.0.0.0.
		/// </summary>
		string GetDeploymentFileCoreWithVersion(DeploymentManifestDescriptor descriptor) {
			return GetDeploymentFileCore(descriptor) + "." + descriptor.ProductVersion;
		}

		void ResolveBuildSettings(ApplicationManifestDescriptor descriptor, ValidationErrorCollection resolveErrors) {
			ResolveCertificate(descriptor, resolveErrors);
		}

		/// <summary>
		/// Chooses the page template and output names. Enum values not listed in a switch leave the
		/// matching fields untouched.
		/// </summary>
		void ResolveBuildSettings(DeploymentManifestDescriptor descriptor, ValidationErrorCollection resolveErrors) {
			switch (_buildSettings.DeploymentPageGenerationMode) {
				case DeploymentPageGenerationMode.Default:
					// The default template is installApp.htm in the running application's base
					// folder.
					descriptor.DeploymentPageTemplate = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "installApp.htm");
					break;
				case DeploymentPageGenerationMode.Custom:
					descriptor.DeploymentPageTemplate = MacroManager.ReplaceAllMacros(_buildSettings.DeploymentPageTemplate, _project, ProjectData);
					break;
				case DeploymentPageGenerationMode.None:
					descriptor.DeploymentPageTemplate = "";
					break;
			}
			switch (_buildSettings.DeploymentPageOutputMode) {
				case DeploymentPageOutputMode.Default:
					// Default output reuses the deployment URL's file name stem, for example
					// MyApp.htm and MyApp.1.0.0.0.htm.
					descriptor.DeploymentPageFile = GetDeploymentFileCore(descriptor) + HTM_FILE_EXT;
					descriptor.AdditionalDeploymentPageFile = GetDeploymentFileCoreWithVersion(descriptor) + HTM_FILE_EXT;
					break;
				case DeploymentPageOutputMode.Custom:
					descriptor.DeploymentPageFile = MacroManager.ReplaceAllMacros(_buildSettings.DeploymentPageFile, _project, ProjectData);
					descriptor.AdditionalDeploymentPageFile = "";
					break;
			}
			ResolveCertificate(descriptor, resolveErrors);
		}

		/// <summary>
		/// Shared by both manifests. With signing off, the certificate file, timestamp and password
		/// fields are not set at all.
		/// </summary>
		void ResolveCertificate(ManifestDescriptor descriptor, ValidationErrorCollection resolveErrors) {
			descriptor.SignManifests = _buildSettings.SignManifests;
			if (descriptor.SignManifests) {
				descriptor.SigningCertificateFile = MacroManager.ReplaceAllMacros(_buildSettings.SigningCertificate, _project, ProjectData);
				if (!string.IsNullOrEmpty(_buildSettings.SigningCertificateTimestamp)) {
					try {
						// A timestamp that is not a valid absolute URI adds an error, but the
						// certificate and password are still resolved.
						descriptor.SigningCertificateTimestamp = new Uri(_buildSettings.SigningCertificateTimestamp);
					} catch (Exception ex) {
						resolveErrors.Add(new ValidationError("The Signing Certificate Timestamp URI is not a valid URI. The reported error was:\n\t" + ex.Message));
					}
				}
				if (!string.IsNullOrEmpty(_buildSettings.SigningCertificatePwd)) {
					// The stored password is copied one character at a time into a new
					// SecureString, since SecureString is filled with AppendChar.
					descriptor.SigningCertificatePwd = new SecureString();
					foreach (char c in _buildSettings.SigningCertificatePwd) {
						descriptor.SigningCertificatePwd.AppendChar(c);
					}
				}
			}
		}

		void ResolveUpdateSettings(ApplicationManifestDescriptor descriptor, ValidationErrorCollection resolveErrors) {
			// no-op
		}

		/// <summary>
		/// Update fields are set only when updates are enabled. AlwaysCheckForUpdates forces the
		/// interval to 0.
		/// </summary>
		void ResolveUpdateSettings(DeploymentManifestDescriptor descriptor, ValidationErrorCollection resolveErrors) {
			descriptor.UpdateEnabled = _updateSettings.UpdatesEnabled;
			if (descriptor.UpdateEnabled) {
				descriptor.UpdateInterval = _updateSettings.AlwaysCheckForUpdates ? 0 : _updateSettings.UpdateInterval;
				descriptor.UpdateUnit = _updateSettings.UpdateIntervalUnit;
				descriptor.UpdateMode = _updateSettings.ForegroundUpdates ? UpdateMode.Foreground : UpdateMode.Background;
				if (_updateSettings.EnforceMinimumVersion) {
					// EnforceLatestVersion pins the minimum to the version being built, so clients
					// cannot stay on any older version. Otherwise the configured minimum is used.
					if (_updateSettings.EnforceLatestVersion) {
						descriptor.MinimumRequiredVersion = ProjectData.ApplicationVersion;
					} else {
						descriptor.MinimumRequiredVersion = _project.UpdateSettings.MinimumVersion.ToString();
					}
				}
			}
		}

		void ResolveFileInclusionRuleset(DeploymentManifestDescriptor descriptor, ValidationErrorCollection resolveErrors) {
			// no-op
		}

		/// <summary>
		/// Resolves Files To Include fields
		/// </summary>
		/// <param name="descriptor"></param>
		void ResolveFileInclusionRuleset(ApplicationManifestDescriptor descriptor, ValidationErrorCollection resolveErrors) {
			// resolve each rule and copy the files to the build directory
			string buildSource, buildTarget;
			// Errors from expanding rules, including repeated version detection, go into the same
			// collection as the copy errors below.
			IList<ResolvedFileReference> files = ResolveRules(_fileInclusionRuleset.Rules, _fileInclusionRuleset.RemoveDuplicates, resolveErrors, _project);
			foreach (ResolvedFileReference file in files) {
				BuildFileReference buildReference = new BuildFileReference();
				buildReference.DownloadGroup = file.DownloadGroup;
				buildReference.FileType = file.FileType;
				// When the file is missing, DeployFile sets both out values to empty strings, so
				// the reference is still added with empty paths.
				DeployFile(descriptor, file.File, file.InstallDirectory, false, resolveErrors, out buildSource, out buildTarget);
				buildReference.SourceFile = buildSource;
				buildReference.TargetFile = buildTarget;
				buildReference.NotAssembly = file.NotAssembly;
				descriptor.AddBuildFileReference(buildReference);
			}
			// set the exe file target
			if (_fileInclusionRuleset.ExeFilename.Trim().Length > 0) {
				// The exe, config and icon are deployed to the root of the build folder; an empty
				// installTo keeps them there. Each is skipped when its name is blank after
				// trimming.
				DeployFile(descriptor, MacroManager.ReplaceAllMacros(_fileInclusionRuleset.ExeFilename, _project, ProjectData), "", false, resolveErrors, out buildSource, out buildTarget);
				descriptor.ExeFileTarget = buildTarget;
				descriptor.ExeFileSource = buildSource;
			}
			if (_fileInclusionRuleset.ConfigFilename.Trim().Length > 0) {
				// Only the config file can have macros replaced inside its contents, and that
				// replacement is applied to the copy in the build folder.
				DeployFile(descriptor, MacroManager.ReplaceAllMacros(_fileInclusionRuleset.ConfigFilename, _project, ProjectData), "", _project.Properties.ReplaceMacrosInConfigFile, resolveErrors, out buildSource, out buildTarget);
				descriptor.ConfigFileTarget = buildTarget;
				descriptor.ConfigFileSource = buildSource;
			}
			if (_fileInclusionRuleset.IconFilename.Trim().Length > 0) {
				DeployFile(descriptor, MacroManager.ReplaceAllMacros(_fileInclusionRuleset.IconFilename, _project, ProjectData), "", false, resolveErrors, out buildSource, out buildTarget);
				descriptor.IconFileTarget = buildTarget;
				descriptor.IconFileSource = buildSource;
			}
		}

		/// <summary>
		/// Resolves Installation Settings fields
		/// </summary>
		/// <param name="descriptor"></param>
		void ResolveInstallationSettings(ApplicationManifestDescriptor descriptor, ValidationErrorCollection resolveErrors) {
			descriptor.MinimumDotNetFramework = _installationSettings.MinimumDotNetFramework;
			// "custom" marks that the version comes from MinimumOSVersionCustom rather than from
			// the preset string.
			if (_installationSettings.MinimumOSVersion == "custom") {
				descriptor.MinimumOSVersion = _installationSettings.MinimumOSVersionCustom.ToString();
			} else {
				descriptor.MinimumOSVersion = _installationSettings.MinimumOSVersion;
			}
			descriptor.MinimumOSVersionUrl = MacroManager.ReplaceAllMacros(_installationSettings.MinimumOSVersionUrl, _project, ProjectData);
			descriptor.Prerequisites = _installationSettings.Prerequisites;
			descriptor.InstallToMachine = _installationSettings.InstallApplication;
			descriptor.RetainRegFreeComInfo = _installationSettings.RetainRegFreeComInfo;

			descriptor.UseAppNameAsManifestId = _installationSettings.UseAppNameAsManifestId;

			// file associations
			if (descriptor.InstallToMachine) {
				descriptor.FileAssociations = new List<FileAssociationDescriptor>();
				string buildSource;
				string buildTarget;
				foreach (FileAssociation association in _installationSettings.FileAssociations) {
					// The icon name is passed without macro expansion. A missing icon adds an
					// error and leaves the association with empty icon paths.
					DeployFile(descriptor, association.IconFileName, "", false, resolveErrors, out buildSource, out buildTarget);
					FileAssociationDescriptor associationDescriptor = new FileAssociationDescriptor(association);
					associationDescriptor.IconFileTarget = buildTarget;
					associationDescriptor.IconFileSource = buildSource;
					descriptor.FileAssociations.Add(associationDescriptor);
				}
			}
			// trust info
			string path = Path.GetTempFileName();
			using (StreamWriter sw = new StreamWriter(path)) {
				sw.Write(@"<?xml version=""1.0"" encoding=""UTF-8""?>");
				sw.Write(@"<trustInfo xmlns=""urn:schemas-microsoft-com:asm.v2"" xmlns:asmv2=""urn:schemas-microsoft-com:asm.v2"">");
				sw.Write(_installationSettings.TrustInfo);
				sw.Write("</trustInfo>");
				sw.Close();
			}
			try {
				descriptor.TrustInfo = new TrustInfo();
				descriptor.TrustInfo.Read(path);
			} catch (Exception ex) {
				resolveErrors.Add(new ValidationError("Invalid Trust Definition XML. Please check you have entered valid XML and that it specifies a valid set of permissions. The reported error was:\n\t" + ex.Message));
			}
			// Runs whether or not parsing succeeded, because the catch above does not rethrow.
			File.Delete(path);
		}

		void ResolveInstallationSettings(DeploymentManifestDescriptor descriptor, ValidationErrorCollection resolveErrors) {
			descriptor.MinimumDotNetFramework = _installationSettings.MinimumDotNetFramework;
			descriptor.TrustUrlParameters = _installationSettings.TrustUrlParams;
			descriptor.InstallToMachine = _installationSettings.InstallApplication;
			descriptor.DisallowUrlActivation = _installationSettings.BlockUrlActivation;
			descriptor.CreateDesktopShortcut = _installationSettings.CreateDesktopShortcut;
			descriptor.IncludeDeploymentUrl = !_installationSettings.ExcludeDeploymentUrl;
			descriptor.RemoveDotAppFromIdentity = _installationSettings.RemoveDotAppFromIdentity;
		}

		void ResolveProperties(ApplicationManifestDescriptor descriptor, ValidationErrorCollection resolveErrors) {
			ResolvePropertiesCommon(descriptor, resolveErrors);
		}

		void ResolveProperties(DeploymentManifestDescriptor descriptor, ValidationErrorCollection resolveErrors) {
			ResolvePropertiesCommon(descriptor, resolveErrors);
		}

		/// <summary>
		/// The architecture comes from ProjectData, so detection done once in the constructor
		/// applies to both manifests.
		/// </summary>
		void ResolvePropertiesCommon(ManifestDescriptor descriptor, ValidationErrorCollection resolveErrors) {
			descriptor.IgnoreWarnings = _projectProperties.IgnoreWarnings;
			descriptor.UseDotDeploy = _projectProperties.UseDotDeployExt;
			descriptor.Culture = _projectProperties.Culture;
			descriptor.ProcessorArchitecture = ProjectData.ProcessorArchitecture;
		}

		// Copies the specified file(s) to the build directory so that mage can process them
		void DeployFile(ApplicationManifestDescriptor descriptor, string sourceFile, string installTo, bool replaceMacrosInFile, ValidationErrorCollection resolveErrors, out string buildSource, out string buildTarget) {
			if (!File.Exists(sourceFile)) {
				resolveErrors.Add(new ValidationError(string.Format("File to deploy [{0}] could not be found", sourceFile)));
				buildSource = "";
				buildTarget = "";
				return;
			}
			// create the target directory
			string targetDir = Path.Combine(descriptor.BuildDirectory, installTo);
			string targetPath = Path.Combine(targetDir, Path.GetFileName(sourceFile));

			// must have build directory active so filename has the
			// correct net path attached; otherwise mage fails (must be
			// set absolutely in begin/end update -_-)
			buildTarget = targetPath;
			if (_projectProperties.UseDotDeployExt) {
				// The check ignores case, so a file already named X.DEPLOY is not given a second
				// extension.
				if (!targetPath.ToLower().EndsWith(".deploy")) {
					targetPath += ".deploy";
				}
			}
			buildSource = targetPath;

			if (!Directory.Exists(targetDir)) {
				Directory.CreateDirectory(targetDir);
			}
			// Overwrites an existing copy, and then clears attributes such as read-only, so the
			// macro rewrite below and later builds can write to the file.
			File.Copy(sourceFile, targetPath, true);
			File.SetAttributes(targetPath, FileAttributes.Normal);

			// replace macros in files if required
			if (replaceMacrosInFile) {
				MacroManager.ReplaceAllMacrosInFile(targetPath, targetPath, _project, ProjectData);
			}
		}

		/// <summary>
		/// Resolves the specified file inclusion rules to a list of files to include. Returned files are then further resolved to include directories.
		/// </summary>
		/// <param name="rules">The rules</param>
		/// <param name="removeDuplicates">Build references are traversed and duplicates are removed</param>
		/// <param name="project">Project for resolving bulk macros</param>
		/// <returns>The resulting files after including all files from folders</returns>
		public static IList<ResolvedFileReference> ResolveRules(IList<FileInclusionRule> rules, bool removeDuplicates, Project project) {
			ValidationErrorCollection resolveErrors = new ValidationErrorCollection();
			return ResolveRules(rules, removeDuplicates, resolveErrors, project);
		}

		/// <summary>
		/// Rules are expanded in order. When duplicates are removed, the first occurrence of an
		/// assembly wins, so rule order decides which copy is kept.
		/// </summary>
		static IList<ResolvedFileReference> ResolveRules(IList<FileInclusionRule> rules, bool removeDuplicates, ValidationErrorCollection resolveErrors, Project project) {
			var resolvedFiles = new List<ResolvedFileReference>();
			foreach (FileInclusionRule rule in rules) {
				resolvedFiles.AddRange(ResolveRule(rule, resolveErrors, project));
			}
			if (removeDuplicates) {
				RemoveDuplicateAssemblies(resolvedFiles);
			}
			return resolvedFiles;
		}

		static IList<ResolvedFileReference> ResolveRule(FileInclusionRule rule, ValidationErrorCollection resolveErrors, Project project) {
			switch (rule.IncludeMode) {
				case FileIncludeMode.File:
					return ResolveFileRule(rule, resolveErrors, project);
				case FileIncludeMode.Directory:
					return ResolveDirectoryRule(rule, resolveErrors, project);
			}
			// An unknown include mode throws instead of adding a validation error.
			throw new ApplicationException("File Include Mode not supported");
		}

		/// <summary>
		/// A folder that does not exist yields an empty list and no error. ProjectData is resolved
		/// again for each rule, so detection errors can be added once per rule.
		/// </summary>
		static IList<ResolvedFileReference> ResolveDirectoryRule(FileInclusionRule rule, ValidationErrorCollection resolveErrors, Project project) {
			string resolvedDirectory = MacroManager.ReplaceAllMacros(rule.Directory, project, ResolveProjectData(project, resolveErrors));
			var files = new List<ResolvedFileReference>();
			// no files!
			if (!Directory.Exists(resolvedDirectory)) {
				return files;
			}
			SearchOption searchOption = rule.Recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
			var allFiles = new List<string>();
			// process file patterns
			string[] filePatterns = rule.IncludePattern.Split(',');
			foreach (string filePattern in filePatterns) {
				allFiles.AddRange(Directory.GetFiles(resolvedDirectory, filePattern.Trim(), searchOption));
			}
			// process file exclusion patterns
			foreach (string file in allFiles) {
				bool excluded = false;
				// Exclude patterns are matched against the file name only, not the full path.
				string[] filterPatterns = rule.ExcludePattern.Split(',');
				foreach (string filterPattern in filterPatterns) {
					if (PatternMatches(file, filterPattern.Trim())) {
						excluded = true;
						break;
					}
				}
				if (!excluded) {
					ResolvedFileReference newFileRef = CreateFileRef(rule);
					newFileRef.File = file;
					files.Add(newFileRef);
					if (rule.MaintainFolders) {
						// augment the rule install location with
						// any subfolders of the base directory
						string relativeDir = file.Substring(resolvedDirectory.TrimEnd(new char[] { '\\' }).Length + 1);
						string filename = Path.GetFileName(file);
						relativeDir = relativeDir.Substring(0, relativeDir.Length - (filename.Length));
						relativeDir = relativeDir.TrimEnd(new char[] { '\\' });
						if (relativeDir.Length > 0) {
							newFileRef.InstallDirectory = Path.Combine(newFileRef.InstallDirectory.TrimEnd(new char[] { '\\' }), relativeDir);
						}
					}
				}
			}
			return files;
		}

		/// <summary>
		/// Converts a wildcard pattern into an anchored, case-insensitive regex. An empty or blank
		/// pattern never matches, so an empty exclude list excludes nothing.
		/// </summary>
		static bool PatternMatches(string file, string excludePattern) {
			if (string.IsNullOrEmpty(excludePattern) || String.IsNullOrEmpty(excludePattern.Trim())) {
				return false;
			}
			string filename = Path.GetFileName(file);
			// add regular expression escape chars
			foreach (char c in "\\[^$.|+()") {
				excludePattern = excludePattern.Replace(c.ToString(), @"\" + c.ToString());
			}
			// Example: *.pdb becomes *\.pdb after escaping, then .*\.pdb, and finally ^.*\.pdb$,
			// which matches App.PDB.
			excludePattern = excludePattern.Replace("*", ".*");
			excludePattern = excludePattern.Replace("?", ".");
			// start and end must match
			excludePattern = "^" + excludePattern + "$";

			Regex pattern = new Regex(excludePattern, RegexOptions.IgnoreCase);
			return pattern.IsMatch(filename);
		}

		/// <summary>
		/// A file rule yields exactly one reference, and the file is not checked for existence
		/// here. A missing file is reported later by DeployFile.
		/// </summary>
		static IList<ResolvedFileReference> ResolveFileRule(FileInclusionRule rule, ValidationErrorCollection resolveErrors, Project project) {
			var resolvedFiles = new List<ResolvedFileReference>();
			ResolvedFileReference newFileRef = CreateFileRef(rule);
			newFileRef.File = MacroManager.ReplaceAllMacros(rule.File, project, ResolveProjectData(project, resolveErrors));
			resolvedFiles.Add(newFileRef);
			return resolvedFiles;
		}

		/// <summary>
		/// Copies the rule's shared settings. Directory rules may extend InstallDirectory
		/// afterwards with subfolders.
		/// </summary>
		static ResolvedFileReference CreateFileRef(FileInclusionRule rule) {
			ResolvedFileReference newFileRef = new ResolvedFileReference();
			newFileRef.DownloadGroup = rule.DownloadGroup;
			newFileRef.FileType = rule.FileType;
			newFileRef.InstallDirectory = rule.InstallDirectory;
			newFileRef.RuleName = rule.RuleName;
			newFileRef.NotAssembly = rule.NotAssemblies;
			return newFileRef;
		}

		/// <summary>
		/// Creates a clean empty temp directory
		/// </summary>
		/// <param name="dirName">Generated name to make directory identifiable in temp directory (not full path)</param>
		/// <returns></returns>
		static string CreateTempBuildDir(string dirName) {
			string tempDir = Path.Combine(Path.GetTempPath(), dirName);
			if (Directory.Exists(tempDir)) {
				FileUtils.DeleteDirectoryAndContents(tempDir);
			}
			Directory.CreateDirectory(tempDir);
			return tempDir;
		}

		/// <summary>
		/// Compares every pair of managed assemblies by full identity. Files that are not managed
		/// assemblies are never removed.
		/// </summary>
		static void RemoveDuplicateAssemblies(List<ResolvedFileReference> resolvedFiles) {
			// compare each assembly with all those further down the list
			for (int i = 0; i < resolvedFiles.Count; i++) {
				ResolvedFileReference fileReference1 = resolvedFiles[i];
				AssemblyIdentity identity1 = GetAssemblyIdentity(fileReference1.File);
				if (identity1 != null) {
					for (int j = i + 1; j < resolvedFiles.Count; j++) {
						ResolvedFileReference fileReference2 = resolvedFiles[j];
						AssemblyIdentity identity2 = GetAssemblyIdentity(fileReference2.File);
						// assemblies match? remove it from the list
						if (identity2 != null && (identity1.GetFullName(AssemblyIdentity.FullNameFlags.All) == identity2.GetFullName(AssemblyIdentity.FullNameFlags.All))) {
							// j-- makes the loop re-check index j, which now holds the element
							// that shifted down after the removal.
							resolvedFiles.RemoveAt(j--);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns null when the file cannot be read as a managed assembly, for example a missing
		/// file or a native file.
		/// </summary>
		static AssemblyIdentity GetAssemblyIdentity(string filename) {
			try {
				return AssemblyIdentity.FromManagedAssembly(filename);
			} catch {
				return null;
			}
		}
	}
}
