/*
 * Tests the ZaldaRo.ProjectBuilder command-line program by running its assembly as a separate
 * process and checking the exit code and the combined standard output and error. It covers help,
 * the return-code listing, bad arguments, a missing project file and the licence refusal.
 * CreateProject writes a signed project with two macro schemes and two macros into a temporary
 * folder that Dispose deletes. The last test calls private static methods of Program by reflection
 * in the order ProcessArgs, LoadProject, BuildProject, UpdateProject, so it can check the built
 * manifests from inside the test process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;
using Xunit;
using ZaldaRo.Configuration;
using ZaldaRo.Core;

namespace ZaldaRo.Tests
{
    /// <summary>
    /// Runs ZaldaRo.ProjectBuilder as a pipeline would: as a process, checking output and exit code.
    /// </summary>
    public class ProjectBuilderCliTests : IDisposable
    {
        static readonly Assembly Cli = Assembly.Load("ZaldaRo.ProjectBuilder");
        readonly string _dir = Directory.CreateTempSubdirectory("ZaldaRoCli").FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        static (int Code, string Output) Run(params string[] args)
        {
            // Uses the host named in DOTNET_HOST_PATH when set, falling back to "dotnet", and
            // passes the program's assembly path as its first argument.
            var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            start.ArgumentList.Add(Cli.Location);
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            using Process process = Process.Start(start);
            // Standard output is read to its end before standard error, and the two are joined so
            // a message can be found on either stream.
            string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
            process.WaitForExit();
            return (process.ExitCode, output);
        }

        /// <summary>
        /// A project whose entry point is a real assembly, with macro [Name] in the application name
        /// and macro [Env] (a value per scheme) in the publisher, signing on and version 1.0.0.0.
        /// </summary>
        string CreateProject()
        {
            string dir = _dir;
            string exe = Path.Combine(dir, "ZaldaRo.ProjectBuilder.exe");
            // The program's own assembly is copied in as the exe, so the entry point is a real
            // managed assembly.
            File.Copy(Cli.Location, exe);

            Project project = new Project();
            project.GeneralInformation.ApplicationName = "App [Name]";
            project.GeneralInformation.CompanyName = "Publisher [Env]";
            project.GeneralInformation.DeploymentUrl = "http://example.com/app/App.application";
            project.GeneralInformation.ManifestOutputDirectory = Path.Combine(dir, "out");
            project.GeneralInformation.ApplicationVersion = new WildCardVersion(new Version(1, 0, 0, 0));
            // Auto-increment starts on; the last test checks that an explicit /v turns it off.
            project.GeneralInformation.AutoIncrementVersion = true;
            project.FileInclusionRuleset.ExeFilename = exe;
            project.BuildSettings.SignManifests = true;
            project.Properties.DetectProcessor = false;
            project.MacroSet.ActiveSchemeName = "Scheme1";
            foreach (string scheme in new[] { "Scheme1", "Scheme2" })
            {
                MacroScheme s = project.MacroSet.GetNewScheme();
                s.Name = scheme;
                project.MacroSet.Schemes.Add(s);
            }
            // Name gets "one" and "two" and Env gets "first" and "second", for Scheme1 and Scheme2
            // respectively.
            AddMacro(project, "Name", "one", "two");
            AddMacro(project, "Env", "first", "second");
            string file = Path.Combine(dir, "App.cmproj");
            project.Save(file);
            return file;
        }

        static void AddMacro(Project project, string name, string scheme1, string scheme2)
        {
            Macro macro = project.MacroSet.GetNewMacro();
            macro.Name = name;
            macro.DefaultValue = scheme1;
            // Adds one value per scheme, with the Scheme1 value also serving as the default.
            foreach (var (scheme, value) in new[] { ("Scheme1", scheme1), ("Scheme2", scheme2) })
            {
                MacroValue v = macro.GetNewValue();
                v.SchemeName = scheme;
                v.Value = value;
                macro.Values.Add(v);
            }
            project.MacroSet.Macros.Add(macro);
        }

        [Fact]
        public void HelpPrintsOptionsAndExitsZero()
        {
            var (code, output) = Run("/?");
            Assert.Equal(0, code);
            Assert.Contains("ZaldaRo.ProjectBuilder [/? | /rc | {projectFile [overrides]}", output);
            Assert.Contains("/signManifests       true|false", output);
        }

        [Fact]
        public void ReturnCodesListsEveryCodeAndExitsZero()
        {
            var (code, output) = Run("/rc");
            Assert.Equal(0, code);
            foreach (int rc in new[] { 0, 1, 10, 20, 30, 40, 50, 51, 99 })
            {
                // Each code must appear between tabs, as a row of the listing.
                Assert.Contains("\t" + rc + "\t", output);
            }
        }

        [Theory]
        [InlineData("No arguments supplied")]
        [InlineData("Unrecognised argument [/x]", "{p}", "/x")]
        [InlineData("Error processing version:", "{p}", "/v", "1.x")]
        [InlineData("/useDotDeploy must be followed by true or false", "{p}", "/useDotDeploy", "maybe")]
        [InlineData("value missing from name=value parameter", "{p}", "/mv", "novalue=")]
        [InlineData("Macro scheme parameter missing", "{p}", "/release", "/m")]
        public void BadArgumentsExitTenWithMessageAndHelp(string message, params string[] args)
        {
            string project = CreateProject();
            // "{p}" becomes the project path; the first case passes no arguments at all.
            var (code, output) = Run(Array.ConvertAll(args, a => a.Replace("{p}", project)));
            // Every bad-argument case exits 10 and prints the overrides help, without reaching the
            // licence check.
            Assert.Equal(10, code);
            Assert.Contains(message, output);
            Assert.Contains("Project Overrides:", output);
            Assert.DoesNotContain("License error code", output);
        }

        [Fact]
        public void MissingProjectFileExitsTwenty()
        {
            var (code, output) = Run("no-such.cmproj", "/release");
            // A project name that cannot be found exits 20 before any licence check.
            Assert.Equal(20, code);
            Assert.Contains("Project file [no-such.cmproj] not found", output);
            Assert.DoesNotContain("License error code", output);
        }

        [Fact]
        public void ValidProjectIsRefusedByTheLocalLicence()
        {
            var (code, output) = Run(CreateProject(), "/release");
            // A valid project reaches the licence check, which refuses it with exit 50 before the
            // build starts.
            Assert.Equal(50, code);
            Assert.Contains("License error code: 1", output);
            Assert.Contains("Invalid Software License.", output);
            Assert.DoesNotContain("Build started", output);
        }

        [Fact]
        public void BuildLicenceCodeIsRefused()
        {
            // A build licence code given with /l is refused with the same exit code 50.
            var (code, output) = Run(CreateProject(), "/l", "ABC");
            Assert.Equal(50, code);
            Assert.Contains("Invalid Build License. Error 'invalid for module'.", output);
            Assert.DoesNotContain("Build started", output);
        }

        /// <summary>
        /// The steps Main runs after CheckLicense, called in the same order in this process: an
        /// Environment.Exit on the way would end the test run.
        /// </summary>
        [Fact]
        public void StepsAfterTheLicenceCheckBuildWithOverrides()
        {
            string file = CreateProject();
            string output = Path.Combine(Path.GetDirectoryName(file), "given");
            Type program = Cli.GetType("ZaldaRo.ProjectBuilder.Program");
            // Finds a private static method of Program by name and invokes it with the given
            // arguments.
            object Step(string name, params object[] args) =>
                program.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);

            // /m Scheme2 selects the second scheme, /mv overrides the Name macro, /v sets the
            // version, /o sets the output folder and /signManifests false turns off the signing
            // the project asks for.
            Step("ProcessArgs", (object)new[] { file, "/release", "/m", "Scheme2", "/mv", "Name=Value",
                "/v", "2.3.4.5", "/o", output, "/signManifests", "false" });
            Project project = (Project)Step("LoadProject");
            // BuildProject returns 0 when the build succeeds.
            Assert.Equal(0, (int)Step("BuildProject", project));
            Step("UpdateProject", project);

            var deploy = (DeployManifest)ManifestReader.ReadManifest(Path.Combine(output, "App.application"), false);
            Assert.Equal("2.3.4.5", deploy.AssemblyIdentity.Version);
            // "App [Name]" becomes "App Value" because the /mv value takes the place of Scheme2's
            // "two", while Env takes Scheme2's "second".
            Assert.Equal("App Value", deploy.Product);
            Assert.Equal("Publisher second", deploy.Publisher);
            // The application manifest is named after the copied exe and sits in the version
            // folder under the given output folder.
            var app = ManifestReader.ReadManifest(Path.Combine(output, "2.3.4.5", "ZaldaRo.ProjectBuilder.exe.manifest"), false);
            Assert.Equal("2.3.4.5", app.AssemblyIdentity.Version);
            Assert.Contains("App Value", File.ReadAllText(Path.Combine(output, "App.htm")));
            // The explicit version turned off auto-increment, so the project file keeps its version.
            Assert.Equal("1.0.0.0", new Project(file).GeneralInformation.ApplicationVersion.ToString());
        }
    }
}
