/*
 * Runs a command-line build of a project file. It parses the arguments into static override
 * fields, checks for a licence, loads the project and applies the overrides, builds the manifests,
 * then bumps the saved revision number and exits with a numeric return code. Main calls these
 * steps in a fixed order. ProcessArgs must run before CheckLicense because CheckBuildLicence reads
 * the /l code that ProcessArgs stores. Error and ExitApp both end the process through
 * Environment.Exit, so code after either call is never reached. ReturnCodes holds the exit codes
 * and their printed descriptions, and Constants holds the licensing service settings.
 */
using ZaldaRo.Configuration;
using ZaldaRo.Core;
using ZaldaRo.ManifestBuilder;
using NetLicensingClient;
using NetLicensingClient.Entities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace ZaldaRo.ProjectBuilder
{
	/// <summary>
	/// Keeps the parsed command line in static fields that ProcessArgs writes and LoadProject
	/// reads. A flag given twice keeps its later value, except /mv, which throws on a repeated
	/// name.
	/// </summary>
	class Program
	{
		/// <summary>
		/// Each override stays null unless its flag is given. LoadProject copies only non-null
		/// values onto the project, so the project file's own setting stays in force for every flag
		/// left out.
		/// </summary>
		static string _projectFile = null;
		static DebugOrRelease? _debugOrRelease = null;
		static Version _versionOverride = null;
		static string _macroSchemeOverride = null;
		static string _outputDirOverride = null;
		static string _deploymentManifestOverride = null;
		static string _applicationManifestOverride = null;
		static string _certificateOverride = null;
		static string _certificatePwdOverride = null;
		static string _certificateUrlOverride = null;
		static string _deploymentUrlOverride = null;
		static string _licenceCode = null;
		static bool? _useDotDeploy = null;
		static bool ? _allowUrlParams = null;
		static bool? _availableOffline = null;
		static bool ? _allowMultipleUrls = null;
		static bool ? _regFreeCom = null;
		static bool ? _useAppNameAsManifestId = null;
		static bool ? _desktopShortcut = null;
		static bool ? _blockUrlActivation = null;
		static bool ? _signManifests = null;
		static bool ? _enableUpdates = null;
		/// <summary>
		/// Holds the /mv pairs keyed by macro name. Dictionary.Add throws on a repeated name, and
		/// Main's catch turns that into RC_UNEXPECTED_ERROR (99).
		/// </summary>
		static Dictionary<string, string> _macroValueOverrides = new Dictionary<string, string>();

		static void Main(string[] args)
		{
			try
			{
				PrintCopyright();
				// ProcessArgs runs first because it may exit at once for /? or /rc, and because it
				// stores the /l code that CheckLicense needs.
				ProcessArgs(args);
				CheckLicense();
				Project project = LoadProject();
				// BuildProject returns only for a clean build or for warnings the project accepts.
				// Failed builds exit inside it, so UpdateProject runs only after a usable build.
				int buildResult = BuildProject(project);
				UpdateProject(project);
				ExitApp(buildResult);
			}
			catch (Exception ex)
			{
				// This catches anything not handled below, such as a repeated /mv name.
				// Environment.Exit calls inside the try end the process rather than throw, so they
				// never land here.
				Error("Unexpected error: " + ex.Message, ReturnCodes.RC_UNEXPECTED_ERROR);
			}
		}

		/// <summary>
		/// The process exit code is the only result the tool hands back to whatever launched it.
		/// </summary>
		static void ExitApp(int rc)
		{
			Environment.Exit(rc);
		}

		/// <summary>
		/// Build the project.
		/// </summary>
		/// <returns>An ReturnCode.</returns>
		static int BuildProject(Project project)
		{
			// Existing manifests are overwritten and the output folder is created. Nothing is
			// launched afterwards, as fits a build pipeline.
			ManifestBuilder.ProjectBuilder builder = new ManifestBuilder.ProjectBuilder(
				project,
				overwriteManifests: true,
				createOutputDir: true,
				launchPublishPage: false,
				launchOutputDirectory: false);
			// Build reports its problems into this collection, and the outcome below is decided
			// from its two counts.
			ValidationErrorCollection errors = new ValidationErrorCollection();
			Console.WriteLine("Build started");
			bool projectEdited;
			builder.Build(errors, out projectEdited);
			// Warnings are listed before errors, each indented by a tab, whatever the outcome.
			if (errors.Warnings.Count > 0)
			{
				Console.WriteLine("Build warnings:");
				foreach (ValidationError error in errors.Warnings)
				{
					Console.WriteLine("\t" + error.Message);
				}
			}
			if (errors.Errors.Count > 0)
			{
				Console.WriteLine("Build errors:");
				foreach (ValidationError error in errors.Errors)
				{
					Console.WriteLine("\t" + error.Message);
				}
			}
			// Any error exits with RC_BUILD_ERRORS. Warnings alone exit the same way unless the
			// project's IgnoreWarnings is set, in which case 1 is returned. No warnings and no
			// errors gives 0. For example, 2 warnings and 0 errors with IgnoreWarnings false
			// prints BUILD FAILED and exits with 40.
			if (errors.Errors.Count > 0)
			{
				Console.WriteLine("BUILD FAILED");
				ExitApp(ReturnCodes.RC_BUILD_ERRORS);
			}
			else if (errors.Warnings.Count > 0)
			{
				if (project.Properties.IgnoreWarnings)
				{
					Console.WriteLine("BUILD SUCCEEDED WITH WARNINGS");
					return ReturnCodes.RC_SUCCESS_WITH_WARNINGS;
				}
				else
				{
					Console.WriteLine("BUILD FAILED");
					ExitApp(ReturnCodes.RC_BUILD_ERRORS);
				}
			}
			else
			{
				Console.WriteLine("BUILD SUCCEEDED");
			}

			// Only the clean path reaches this line, because the ExitApp calls above end the
			// process.
			return ReturnCodes.RC_SUCCESS;
		}

		/// <summary>
		/// Load the project file.
		/// </summary>
		/// <returns>The project file.</returns>
		static Project LoadProject()
		{
			try
			{
				// The constructor reads the file named on the command line. Any failure here or in
				// the overrides below is reported as RC_ERROR_LOADING_PROJ (30).
				Project project = new Project(_projectFile);
				Console.WriteLine("Loaded project: " + _projectFile);

				// The scheme is switched before the value overrides are applied, so each /mv value
				// is written into the chosen scheme rather than the one saved in the project.
				if (_macroSchemeOverride != null)
				{
					project.MacroSet.ActiveSchemeName = _macroSchemeOverride;
				}
				foreach (String key in _macroValueOverrides.Keys)
				{
					project.MacroSet.OverrideValue(project.MacroSet.ActiveSchemeName, key, _macroValueOverrides[key]);
				}
				if (_outputDirOverride != null)
				{
					project.GeneralInformation.ManifestOutputDirectory = _outputDirOverride;
				}
				if (_applicationManifestOverride != null)
				{
					project.GeneralInformation.ApplicationManifestFile = _applicationManifestOverride;
				}
				if (_deploymentManifestOverride != null)
				{
					project.GeneralInformation.DeploymentManifestFile = _deploymentManifestOverride;
				}
				if (_deploymentUrlOverride != null)
				{
					project.GeneralInformation.DeploymentUrl = _deploymentUrlOverride;
				}
				// The flag names differ from the settings they drive: /multipleUrls sets
				// ExcludeDeploymentUrl.
				if (_allowMultipleUrls != null)
				{
					project.InstallationSettings.ExcludeDeploymentUrl = (bool)_allowMultipleUrls;
				}
				if (_useDotDeploy != null)
				{
					project.Properties.UseDotDeployExt = (bool)_useDotDeploy;
				}
				if (_allowUrlParams != null)
				{
					project.InstallationSettings.TrustUrlParams = (bool)_allowUrlParams;
				}
				// Here /availableOffline sets InstallApplication.
				if (_availableOffline != null)
				{
					project.InstallationSettings.InstallApplication = (bool)_availableOffline;
				}
				if (_regFreeCom != null)
				{
					project.InstallationSettings.RetainRegFreeComInfo = (bool)_regFreeCom;
				}
				if (_useAppNameAsManifestId != null)
				{
					project.InstallationSettings.UseAppNameAsManifestId = (bool)_useAppNameAsManifestId;
				}
				if (_desktopShortcut != null)
				{
					project.InstallationSettings.CreateDesktopShortcut = (bool)_desktopShortcut;
				}
				if (_blockUrlActivation != null)
				{
					project.InstallationSettings.BlockUrlActivation = (bool)_blockUrlActivation;
				}
				if (_signManifests != null)
				{
					project.BuildSettings.SignManifests = (bool)_signManifests;
				}
				if (_enableUpdates != null)
				{
					project.UpdateSettings.UpdatesEnabled = (bool)_enableUpdates;
				}
				// A given version replaces the project's own and turns off both auto-increment and
				// main-exe detection. The build then uses exactly this number, and UpdateProject
				// skips its revision bump because AutoIncrementVersion is now false.
				if (_versionOverride != null)
				{
					project.GeneralInformation.ApplicationVersion = new WildCardVersion(_versionOverride);
					project.GeneralInformation.AutoIncrementVersion = false;
					project.GeneralInformation.AutoDetectMainExeVersion = false;
				}
				// Naming a certificate file also forces the file signing type, so the file is
				// used even if the project was set up another way.
				if (_certificateOverride != null)
				{
					project.BuildSettings.SigningCertificate = _certificateOverride;
					project.BuildSettings.SigningCertificateType = SigningCertificateType.File;
				}
				if (_certificatePwdOverride != null)
				{
					project.BuildSettings.SigningCertificatePwd = _certificatePwdOverride;
				}
				if (_certificateUrlOverride != null)
				{
					project.BuildSettings.SigningCertificateTimestamp = _certificateUrlOverride;
				}
				if (_debugOrRelease != null)
				{
					project.Properties.DebugOrRelease = (DebugOrRelease)_debugOrRelease;
				}

				return project;
			}
			catch (Exception ex)
			{
				Error("Error loading project file. " + ex.Message, ReturnCodes.RC_ERROR_LOADING_PROJ);
				// This line is not reached, since Error ends the process; the method still has to
				// return a value on this path.
				return null;
			}
		}

		/// <summary>
		/// Update the project by incrementing the revision number.
		/// </summary>
		static void UpdateProject(Project project)
		{
			// increment revision if required
			if (project.GeneralInformation.AutoIncrementVersion)
			{
				try
				{
					Project p = new Project(project.Filename);
					p.GeneralInformation.ApplicationVersion.Revision++;
					p.Save();
				}
				catch (Exception ex)
				{
					// A failure here comes after a finished build, yet it exits with
					// RC_UNEXPECTED_ERROR rather than the build's own code.
					Error("Error updating version number. " + ex.Message, ReturnCodes.RC_UNEXPECTED_ERROR);
				}
			}
		}

		static void ProcessArgs(string[] args)
		{
			// With no arguments, ArgsError prints the help and exits with 10 before args[0] is
			// read.
			if (args.Length < 1)
			{
				ArgsError("No arguments supplied");
			}
			// The first argument is /?, /rc or the project file path. Both /? and /rc print and
			// exit at once, so any later arguments are ignored. A path that does not exist exits
			// with RC_PROJ_FILE_NOT_FOUND (20).
			String arg = args[0];
			switch (arg)
			{
				case "/?":
					PrintHelp(ReturnCodes.RC_SUCCESS);
					break;
				case "/rc":
					PrintReturnCodes(ReturnCodes.RC_SUCCESS);
					break;
				default:
					_projectFile = args[0];
					if (!File.Exists(_projectFile))
					{
						Error(String.Format("Project file [{0}] not found", _projectFile), ReturnCodes.RC_PROJ_FILE_NOT_FOUND);
					}
					break;
			}

			// The remaining flags are read from index 1. Flags that take a value pre-increment i,
			// so the value is consumed and the loop moves past it. The length check guards that
			// read: with three arguments and /o at index 2, ++i gives 3, the test 3 <= 3 holds,
			// and the missing-value error fires.
			for (int i = 1; i < args.Length; i++)
			{
				arg = args[i];
				switch (arg)
				{
					case "/release":
						_debugOrRelease = DebugOrRelease.Release;
						break;
					case "/debug":
						_debugOrRelease = DebugOrRelease.Debug;
						break;
					case "/m":
						if (args.Length <= ++i)
						{
							ArgsError("Macro scheme parameter missing");
						}
						_macroSchemeOverride = args[i];
						break;
					case "/mv":
						if (args.Length <= ++i)
						{
							ArgsError("name=value parameter missing");
						}
						{
							String nameAndValue = args[i];
							// The split is at the first '=', so a=b=c gives name a and value b=c.
							// The three checks below reject =x (no name), x= (no value) and x (no
							// '=').
							int equalsPos = nameAndValue.IndexOf('=');
							if (equalsPos < 0)
							{
								ArgsError("= missing from name=value parameter");
							}
							if (equalsPos == 0)
							{
								ArgsError("name missing from name=value parameter");
							}
							if (equalsPos == nameAndValue.Length - 1)
							{
								ArgsError("value missing from name=value parameter");
							}
							String name = nameAndValue.Substring(0, equalsPos);
							String value = nameAndValue.Substring(equalsPos + 1);
							_macroValueOverrides.Add(name, value);
						}
						break;
					case "/v":
						if (args.Length <= ++i)
						{
							ArgsError("Version parameter missing");
						}
						try
						{
							// System.Version accepts two to four dot-separated numeric parts, so
							// 1.2 passes even though the help asks for x.x.x.x. Anything else
							// throws and is reported as an argument error.
							_versionOverride = new Version(args[i]);
						}
						catch (Exception ex)
						{
							ArgsError("Error processing version: " + ex.Message);
						}
						break;
					case "/o":
						if (args.Length <= ++i)
						{
							ArgsError("Output directory parameter missing");
						}
						_outputDirOverride = args[i];
						break;
					case "/d":
						if (args.Length <= ++i)
						{
							ArgsError("Deployment manifest filename parameter missing");
						}
						_deploymentManifestOverride = args[i];
						break;
					case "/a":
						if (args.Length <= ++i)
						{
							ArgsError("Application manifest filename parameter missing");
						}
						_applicationManifestOverride = args[i];
						break;
					case "/u":
						if (args.Length <= ++i)
						{
							ArgsError("Deployment URL parameter missing");
						}
						_deploymentUrlOverride = args[i];
						break;
					// Each boolean flag takes a separate true or false argument, which
					// ParseBoolArg checks.
					case "/useDotDeploy":
						if (args.Length <= ++i)
						{
							ArgsError("'Use .deploy' parameter missing");
						}
						_useDotDeploy = ParseBoolArg(args[i], "/useDotDeploy");
						break;
					case "/allowUrlParams":
						if (args.Length <= ++i)
						{
							ArgsError("'Allow URL Params' parameter missing");
						}
						_allowUrlParams = ParseBoolArg(args[i], "/allowUrlParams");
						break;
					case "/availableOffline":
						if (args.Length <= ++i)
						{
							ArgsError("'Available Offline' parameter missing");
						}
						_availableOffline = ParseBoolArg(args[i], "/availableOffline");
						break;
					case "/multipleUrls":
						if (args.Length <= ++i)
						{
							ArgsError("'Allow Multiple URLs' parameter missing");
						}
						_allowMultipleUrls = ParseBoolArg(args[i], "/multipleUrls");
						break;
					case "/regFreeCom":
						if (args.Length <= ++i)
						{
							ArgsError("'Reg-Free COM' parameter missing");
						}
						_regFreeCom = ParseBoolArg(args[i], "/regFreeCom");
						break;
					case "/appNameAsManifestId":
						if (args.Length <= ++i)
						{
							ArgsError("'Use Application Name as manifest ID' parameter missing");
						}
						_useAppNameAsManifestId = ParseBoolArg(args[i], "/appNameAsManifestId");
						break;
					case "/desktopShortcut":
						if (args.Length <= ++i)
						{
							ArgsError("'Create desktop shortcut' parameter missing");
						}
						_desktopShortcut = ParseBoolArg(args[i], "/desktopShortcut");
						break;
					case "/blockUrlActivation":
						if (args.Length <= ++i)
						{
							ArgsError("'Block URL activation' parameter missing");
						}
						_blockUrlActivation = ParseBoolArg(args[i], "/blockUrlActivation");break;
					case "/signManifests":
						if (args.Length <= ++i)
						{
							ArgsError("'Sign Manifests' parameter missing");
						}
						_signManifests = ParseBoolArg(args[i], "/signManifests");break;
					case "/enableUpdates":
						if (args.Length <= ++i)
						{
							ArgsError("'Enable Updates' parameter missing");
						}
						_enableUpdates = ParseBoolArg(args[i], "/enableUpdates");break;
					case "/c":
						if (args.Length <= ++i)
						{
							ArgsError("Certificate filename parameter missing");
						}
						_certificateOverride = args[i];
						break;
					case "/cp":
						if (args.Length <= ++i)
						{
							ArgsError("Certificate password parameter missing");
						}
						_certificatePwdOverride = args[i];
						break;
					case "/ct":
						if (args.Length <= ++i)
						{
							ArgsError("Certificate timestamp URL parameter missing");
						}
						_certificateUrlOverride = args[i];
						break;
					case "/l":
						if (args.Length <= ++i)
						{
							ArgsError("Licence code parameter missing");
						}
						_licenceCode = args[i];
						break;
					default:
						// Any unknown token ends parsing with RC_INVALID_ARGS, including a value
						// that belongs to no flag. The return after it is not reached, because
						// ArgsError exits.
						ArgsError(String.Format("Unrecognised argument [{0}]", args[i]));
						return;
				}
			}
		}

		/// <summary>
		/// Boolean.TryParse matches true or false without regard to case and allows surrounding
		/// white space. So TRUE passes, but yes and 1 fail with an argument error.
		/// </summary>
		static bool ParseBoolArg(String arg, String paramName)
		{
			if (!Boolean.TryParse(arg, out var value))
			{
				ArgsError(String.Format("{0} must be followed by true or false", paramName));
			}

			// On failure ArgsError exits, so the false default left by TryParse is never returned.
			return value;
		}

		static void Error(String message, int rc)
		{
			Error(message, rc, false);
		}

		/// <summary>
		/// Writes the message, then ends the process with rc. It exits directly, or after printing
		/// the help when printHelp is set, since PrintHelp exits with the code it is given. Callers
		/// can rely on Error never returning.
		/// </summary>
		static void Error(String message, int rc, bool printHelp)
		{
			Console.WriteLine(message);
			if (printHelp)
				PrintHelp(rc);
			else
				ExitApp(rc);
		}

		/// <summary>
		/// Argument problems always show the help and exit with RC_INVALID_ARGS (10).
		/// </summary>
		static void ArgsError(String message)
		{
			Error(message, ReturnCodes.RC_INVALID_ARGS, true);
		}

		static void PrintCopyright()
		{
			// The version shown is the executing assembly's own version number.
			Console.WriteLine("ZaldaRo" + String.Format("; Project Builder; V{0}", Assembly.GetExecutingAssembly().GetName().Version));
			Console.WriteLine("Copyright Contoso Tools 2007-2020. All rights reserved.");
			Console.WriteLine();
		}

		static void CheckLicense()
		{
			// The standard licence is checked first. The build licence is tried only when that
			// check fails, so with a valid standard licence the licensing service is never
			// contacted, even if /l is given.
			if (!CheckStdLicence() && !CheckBuildLicence())
			{
				Error("Invalid Software License. Please run ZaldaRo.exe (main application, not command line tool) to activate, or use /l to run with a build licence code.", ReturnCodes.RC_NO_LICENSE);
			}
		}

		static bool CheckBuildLicence()
		{
			// Without /l this returns false at once, with no network call, and CheckLicense then
			// reports RC_NO_LICENSE.
			if (String.IsNullOrWhiteSpace(_licenceCode))
			{
				return false;
			}

			try
			{
				// Connects to the NetLicensing service by API key, validates the /l code as a
				// licensee number for the configured product, and takes the result for one product
				// module.
				Context context = new Context();
				context.apiKey = Constants.NetLicensing.API_KEY;
				context.baseUrl = Constants.NetLicensing.API_BASE_URL;
				context.securityMode = SecurityMode.APIKEY_IDENTIFICATION;

				ValidationParameters parameters = new ValidationParameters();
				parameters.setProductNumber(Constants.NetLicensing.PRODUCT_NUMBER);
				Composition validation = LicenseeService.validate(context, _licenceCode, parameters).getProductModuleValidation(Constants.NetLicensing.MODULE_NUMBER);

				// A null result means the licensee has no validation for the module. Error then
				// exits with RC_NO_LICENSE, so the return below it is not reached.
				if (validation == null)
				{
					Error("Invalid Build License. Error 'missing module'. Please contact Contoso Tools to purchase a portable build license.", ReturnCodes.RC_NO_LICENSE);
					return false;
				}

				// The valid property must be exactly the string true; any other value exits with
				// RC_NO_LICENSE. Reaching the return therefore means the licence passed.
				if (validation.properties["valid"].value != "true")
				{
					Error("Invalid Build License. Error 'invalid for module'. Please contact Contoso Tools to purchase or update a portable build license.", ReturnCodes.RC_NO_LICENSE);
				}

				return true;
			}
			catch (NetLicensingException ex)
			{
				// Errors reported by the licensing library map to RC_NO_LICENSE (50). Any other
				// exception, such as a network failure, maps to RC_BUILD_LICENSE_CHECK_ERROR (51).
				Error("Invalid Build License. Error " + ex.Message + ". Please contact Contoso Tools to purchase or update a portable build license.", ReturnCodes.RC_NO_LICENSE);
			}
			catch (Exception ex)
			{
				Error("Unexpected error, while checking build licence. Please verify your internet connection. Error: " + ex.Message, ReturnCodes.RC_BUILD_LICENSE_CHECK_ERROR);
			}

			// This line is reached only in form, because each catch above calls Error, which
			// exits.
			return false;
		}

		static bool CheckStdLicence()
		{
			// The path from FileManager is passed in before validation. A positive result is
			// printed and counts as a failure; zero or a negative result counts as a valid
			// licence.
			quamevan.DNA.DNA_SetCDMPathName(FileManager.GetSpecialFilename(Core.SpecialFiles.CollectedDataModel));
			int dnaResult = quamevan.DNA.DNA_Validate("YOUR_DNA_PRODUCT_KEY");
			if (dnaResult > 0)
			{
				Console.WriteLine(String.Format("License error code: {0}", dnaResult));
				return false;
			}

			return true;
		}

		#region Print methods

		/// <summary>
		/// Always ends the process with rc after printing. This is how both /? (rc 0) and argument
		/// errors (rc 10) exit.
		/// </summary>
		static void PrintHelp(int rc)
		{
			Console.WriteLine(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + " [/? | /rc | {projectFile [overrides]}");
			Console.WriteLine("Options:");
			Console.WriteLine("/?               - output this help information");
			Console.WriteLine("/rc              - list the possible return codes for this application");
			Console.WriteLine("Project Overrides:");
			Console.WriteLine("/release         - run the project using 'release' as the [DebugOrRelease] macro expansion");
			Console.WriteLine("/debug           - run the project using 'debug' as the [DebugOrRelease] macro expansion");
			Console.WriteLine("/m macroScheme   - override the macro scheme to be used for this build. If macro scheme does not exist, default values will be used");
			Console.WriteLine("/mv name=value   - override the macro 'name' with 'value' for this build. Can be repeated.");
			Console.WriteLine("/v version       - override the application version specified in the project file. Version must be in the form x.x.x.x");
			Console.WriteLine("/o directory     - override the output directory used by the project");
			Console.WriteLine("/d filename      - override the deployment manifest filename");
			Console.WriteLine("/a filename      - override the application manifest filename");
			Console.WriteLine("/u url           - override the deployment URL (the URL the application will be deployed from)");
			Console.WriteLine("/c filename      - override the signing certificate filename");
			Console.WriteLine("/cp password     - override the signing certificate password");
			Console.WriteLine("/ct url          - override the signing certificate URL timestamp");
			Console.WriteLine("/l code          - use a ZaldaRo build licence");
			Console.WriteLine("/useDotDeploy        true|false   - override the value of Use .deploy file extension");
			Console.WriteLine("/allowUrlParams      true|false   - override the value of Allow URL params to be passed to application");
			Console.WriteLine("/availableOffline    true|false   - override the value of Make application available to users offline and online");
			Console.WriteLine("/multipleUrls        true|false   - override the value of Allow Multiple URLs (exclude installation path from manifest)");
			Console.WriteLine("/regFreeCom          true|false   - override the value of Retain reg-free COM details from existing manifest file");
			Console.WriteLine("/appNameAsManifestId true|false   - override the value of Use application name as manifest identity");
			Console.WriteLine("/desktopShortcut     true|false   - override the value of Create desktop shortcut");
			Console.WriteLine("/blockUrlActivation  true|false   - override the value of Block application from being activated via a URL");
			Console.WriteLine("/signManifests       true|false   - override the value of Sign ClickOnce manifests");
			Console.WriteLine("/enableUpdates       true|false   - override the value of Enable ClickOnce automatic updates");
			ExitApp(rc);
		}

		/// <summary>
		/// /rc prints the table and exits with 0.
		/// </summary>
		static void PrintReturnCodes(int rc)
		{
			ReturnCodes.Print();
			ExitApp(rc);
		}

		#endregion
	}

	/// <summary>
	/// The values 0 and 1 mean a build was produced. Failure codes rise by stage, from arguments
	/// (10) through loading (20, 30), building (40) and licensing (50, 51) to unexpected errors
	/// (99).
	/// </summary>
	static class ReturnCodes
	{
		/// <summary>
		/// Everything was successful.
		/// </summary>
		public const int RC_SUCCESS = 0;
		/// <summary>
		/// Successful, but with warnings.
		/// </summary>
		public const int RC_SUCCESS_WITH_WARNINGS = 1;
		/// <summary>
		/// Invalid arguments passed to application.
		/// </summary>
		public const int RC_INVALID_ARGS = 10;
		/// <summary>
		/// Specified project file not found.
		/// </summary>
		public const int RC_PROJ_FILE_NOT_FOUND = 20;
		/// <summary>
		/// Error loading project file.
		/// </summary>
		public const int RC_ERROR_LOADING_PROJ = 30;
		/// <summary>
		/// Errors during build.
		/// </summary>
		public const int RC_BUILD_ERRORS = 40;
		/// <summary>
		/// Software was not licensed.
		/// </summary>
		public const int RC_NO_LICENSE = 50;
		/// <summary>
		/// There was a problem while checking an automated build licence online.
		/// </summary>
		public const int RC_BUILD_LICENSE_CHECK_ERROR = 51;
		/// <summary>
		/// An unexpected error occurred.
		/// </summary>
		public const int RC_UNEXPECTED_ERROR = 99;

		/// <summary>
		/// The table is printed from the same constants used at exit, so the listed numbers always
		/// match the codes the process returns. Success and failure codes appear in separate
		/// groups.
		/// </summary>
		public static void Print()
		{
			Console.WriteLine("Success Return Codes:");
			PrintCode(RC_SUCCESS, "Project built successfully.");
			PrintCode(RC_SUCCESS_WITH_WARNINGS, "Project built successfully, with warnings.");
			Console.WriteLine();
			Console.WriteLine("Failure Return Codes:");
			PrintCode(RC_INVALID_ARGS, "Invalid arguments passed to application.");
			PrintCode(RC_PROJ_FILE_NOT_FOUND, "Project File not found on disk. Check filename.");
			PrintCode(RC_ERROR_LOADING_PROJ, "Error(s) loading project file. Check filename and file.");
			PrintCode(RC_BUILD_ERRORS, "Error(s) during the build. Check output for more detail.");
			PrintCode(RC_NO_LICENSE, "Software license could not be verified. Run ZaldaRo.exe (main application, not command line tool) first.");
			PrintCode(RC_BUILD_LICENSE_CHECK_ERROR, "There was a problem while checking the build licence. Check output for more detail.");
			PrintCode(RC_UNEXPECTED_ERROR, "An unexpected error occurred. Check output for more detail.");
			Console.WriteLine();
		}

		static void PrintCode(int rc, String description)
		{
			Console.WriteLine("\t{0}\t{1}", rc, description);
		}
	}

	/// <summary>
	/// CheckBuildLicence reads these settings to reach the licensing service and to choose the
	/// product and module it validates against.
	/// </summary>
	internal static class Constants
	{
		public const string APP_NAME = "ZaldaRo Project Builder";

		public static class NetLicensing
		{
			// Base URL
			public const string API_BASE_URL = "https://go.netlicensing.io/core/v2/rest";
			// API key
			public const string API_KEY = "YOUR_NETLICENSING_API_KEY";
			// Product number
			public const string PRODUCT_NUMBER = "YOUR_PRODUCT_NUMBER";
			// Module number
			public const string MODULE_NUMBER = "YOUR_MODULE_NUMBER";
		}
	}
}
