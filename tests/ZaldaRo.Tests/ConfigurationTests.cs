/*
 * Tests for the project model and core helpers, with no UI involved. ConfigurationTests cover a
 * full save and load round trip, relative versus absolute paths, the default used for a missing
 * attribute, refusing files that are not projects, and how validation results map to a
 * BuildResult. CoreTests cover the capped recent file list and the validation error collection.
 * Each test gets its own temp subfolder, which is deleted with its contents afterwards.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;
using Xunit;
using ZaldaRo.Configuration;
using ZaldaRo.Core;

namespace ZaldaRo.Tests
{
    public class ConfigurationTests : IDisposable
    {
        /// <summary>
        /// CreateTempSubdirectory adds a random suffix to the prefix, so each test instance has its
        /// own folder.
        /// </summary>
        private readonly string _dir = Directory.CreateTempSubdirectory("zaldaro-cfg").FullName;

        /// <summary>
        /// Deletes recursively, removing the project and .cmpuo files the tests write.
        /// </summary>
        public void Dispose() => Directory.Delete(_dir, true);

        private string PathIn(string name) => Path.Combine(_dir, name);

        [Fact]
        public void SavedProjectLoadsEveryValueBack()
        {
            // Every area of the project is given non-default values, so the reload shows that each
            // one was written and read back.
            var project = new Project();
            var info = project.GeneralInformation;
            info.ApplicationName = "App";
            info.ProductName = "Product";
            info.CompanyName = "Contoso";
            info.ApplicationVersion = new WildCardVersion(1, 2, 3, 4);
            info.DeploymentUrl = "http://example.invalid/App.application";
            info.SupportUrl = "http://example.invalid/support";
            info.ManifestOutputDirectory = PathIn("out");
            info.AutoIncrementVersion = false;

            var ruleset = project.FileInclusionRuleset;
            ruleset.ExeFilename = "App.exe";
            var fileRule = ruleset.GetNewRule();
            fileRule.RuleName = "exe";
            fileRule.IncludeMode = FileIncludeMode.File;
            fileRule.File = PathIn("bin/App.exe");
            var dirRule = ruleset.GetNewRule();
            dirRule.RuleName = "data";
            dirRule.IncludeMode = FileIncludeMode.Directory;
            dirRule.Directory = PathIn("data");
            dirRule.IncludePattern = "*.txt";
            dirRule.FileType = FileType.Data;
            dirRule.Recursive = false;
            ruleset.Rules.Add(fileRule);
            ruleset.Rules.Add(dirRule);

            var macros = project.MacroSet;
            foreach (var name in new[] { "Test", "Live" })
            {
                var scheme = macros.GetNewScheme();
                scheme.Name = name;
                macros.Schemes.Add(scheme);
            }
            macros.ActiveSchemeName = "Live";
            var macro = macros.GetNewMacro();
            macro.Name = "Server";
            foreach (var (scheme, value) in new[] { ("Test", "test.local"), ("Live", "live.local") })
            {
                var macroValue = macro.GetNewValue();
                macroValue.SchemeName = scheme;
                macroValue.Value = value;
                macro.Values.Add(macroValue);
            }
            macros.Macros.Add(macro);

            var install = project.InstallationSettings;
            // A prerequisite is created from an assembly identity string, which comes back on load
            // as its FileName.
            install.Prerequisites.Add(install.GetNewPrerequisite("Lib, Version=1.0.0.0"));
            var association = install.GetNewFileAssociation();
            association.FileExtension = ".zal";
            association.Description = "ZaldaRo file";
            association.ProgId = "ZaldaRo.File";
            install.FileAssociations.Add(association);

            project.UpdateSettings.UpdatesEnabled = true;
            project.UpdateSettings.UpdateInterval = 3;
            project.UpdateSettings.UpdateIntervalUnit = UpdateUnit.Days;
            project.UpdateSettings.MinimumVersion = new WildCardVersion(1, 1, 0, 0);
            project.BuildSettings.SignManifests = true;
            project.BuildSettings.SigningCertificateType = SigningCertificateType.UseStoredCertificate;
            project.BuildSettings.SigningCertificateThumbprint = "ABCD";
            project.BuildSettings.DeploymentPageGenerationMode = DeploymentPageGenerationMode.FromTemplate;
            project.Properties.DebugOrRelease = DebugOrRelease.Release;
            project.Properties.IgnoreWarnings = true;
            // With relative paths on, paths are written relative to the project file:
            // PathIn("out") is saved as "." plus the separator plus "out", and the temp folder
            // path must not appear anywhere in the XML.
            project.Properties.UseRelativePaths = true;
            project.UserOptions.LastOutputDirectory = PathIn("last");

            string file = PathIn("App.cmproj");
            project.Save(file);

            string xml = File.ReadAllText(file);
            // The expected text is built with Path.DirectorySeparatorChar, so it matches on any
            // platform.
            Assert.Contains("\"." + Path.DirectorySeparatorChar + "out\"", xml);
            Assert.DoesNotContain(_dir, xml);
            // Saving also writes the user options to a .cmpuo file with the same base name as the
            // project.
            Assert.True(File.Exists(PathIn("App.cmpuo")));

            var loaded = new Project(file);
            var li = loaded.GeneralInformation;
            Assert.Equal(("App", "Product", "Contoso", "1.2.3.4"),
                (li.ApplicationName, li.ProductName, li.CompanyName, li.ApplicationVersion.ToString()));
            Assert.Equal(("http://example.invalid/App.application", "http://example.invalid/support", false),
                (li.DeploymentUrl, li.SupportUrl, li.AutoIncrementVersion));
            // On load, the relative path is made absolute again against the project's folder,
            // giving back the original full path.
            Assert.Equal(PathIn("out"), li.ManifestOutputDirectory);

            var rules = loaded.FileInclusionRuleset.Rules;
            Assert.Equal("App.exe", loaded.FileInclusionRuleset.ExeFilename);
            // Rules keep the order they were added in, so they can be checked by index.
            Assert.Equal((FileIncludeMode.File, PathIn("bin/App.exe")), (rules[0].IncludeMode, rules[0].File));
            Assert.Equal((FileIncludeMode.Directory, PathIn("data"), "*.txt", FileType.Data, false),
                (rules[1].IncludeMode, rules[1].Directory, rules[1].IncludePattern, rules[1].FileType, rules[1].Recursive));

            var lm = loaded.MacroSet;
            Assert.Equal(new[] { "Test", "Live" }, lm.Schemes.Select(s => s.Name));
            // The active scheme is restored by name.
            Assert.Equal("Live", lm.GetActiveScheme().Name);
            Assert.Equal(("test.local", "live.local"),
                (lm.Macros[0].GetSchemeValue("Test"), lm.Macros[0].GetSchemeValue("Live")));

            var la = loaded.InstallationSettings;
            Assert.Equal("Lib, Version=1.0.0.0", la.Prerequisites.Single().FileName);
            var lf = la.FileAssociations.Single();
            Assert.Equal((".zal", "ZaldaRo file", "ZaldaRo.File"), (lf.FileExtension, lf.Description, lf.ProgId));

            var lu = loaded.UpdateSettings;
            Assert.Equal((true, 3, UpdateUnit.Days, "1.1.0.0"),
                (lu.UpdatesEnabled, lu.UpdateInterval, lu.UpdateIntervalUnit, lu.MinimumVersion.ToString()));
            var lb = loaded.BuildSettings;
            Assert.Equal((true, SigningCertificateType.UseStoredCertificate, "ABCD", DeploymentPageGenerationMode.FromTemplate),
                (lb.SignManifests, lb.SigningCertificateType, lb.SigningCertificateThumbprint, lb.DeploymentPageGenerationMode));
            Assert.Equal((DebugOrRelease.Release, true), (loaded.Properties.DebugOrRelease, loaded.Properties.IgnoreWarnings));
            Assert.Equal(PathIn("last"), loaded.UserOptions.LastOutputDirectory);
        }

        [Fact]
        public void AbsolutePathsAreKeptWhenRelativePathsAreOff()
        {
            var project = new Project();
            // With relative paths off, the full path is written out as it stands.
            project.Properties.UseRelativePaths = false;
            project.GeneralInformation.ManifestOutputDirectory = PathIn("out");
            string file = PathIn("Abs.cmproj");
            project.Save(file);

            Assert.Contains(PathIn("out"), File.ReadAllText(file));
            Assert.Equal(PathIn("out"), new Project(file).GeneralInformation.ManifestOutputDirectory);
        }

        [Fact]
        public void MissingMinimumVersionLoadsAsTheNewProjectDefault()
        {
            var project = new Project();
            project.UpdateSettings.MinimumVersion = new WildCardVersion(2, 0, 0, 0);
            string file = PathIn("NoMinimum.cmproj");
            project.Save(file);
            File.WriteAllText(file, File.ReadAllText(file).Replace(" MinimumVersion=\"2.0.0.0\"", ""));

            Assert.Equal("1.0.0.0", new Project(file).UpdateSettings.MinimumVersion.ToString());
        }

        [Theory]
        [InlineData("not xml at all")]
        [InlineData("<OtherRoot version=\"2.12\"><GeneralSettings ApplicationName=\"X\" /></OtherRoot>")]
        public void ProjectFileThatIsNotAProjectFailsToLoad(string content)
        {
            string file = PathIn("Bad.cmproj");
            File.WriteAllText(file, content);

            // Both text that is not XML and well-formed XML under another root element must throw;
            // ThrowsAny accepts any exception type.
            Assert.ThrowsAny<Exception>(() => new Project(file));
        }

        [Theory]
        [InlineData(true, false, false, BuildResult.Fail)]
        [InlineData(true, true, true, BuildResult.Fail)]
        [InlineData(false, true, false, BuildResult.FailWithWarnings)]
        [InlineData(false, true, true, BuildResult.SuccessWithWarnings)]
        [InlineData(false, false, false, BuildResult.Success)]
        public void BuildResultFollowsErrorsWarningsAndIgnoreWarnings(bool error, bool warning, bool ignoreWarnings, BuildResult expected)
        {
            var project = new Project();
            project.Properties.IgnoreWarnings = ignoreWarnings;
            var errors = new ValidationErrorCollection();
            errors.Add(new ValidationError("note", ValidationErrorType.Info));
            // A ValidationError created without a type counts as an error, as the split test below
            // also shows.
            if (error) errors.Add(new ValidationError("broken"));
            if (warning) errors.Add(new ValidationError("odd", ValidationErrorType.Warning));

            Assert.Equal(expected, project.GetBuildResult(errors));
        }
    }

    public class CoreTests : IDisposable
    {
        private readonly string _dir = Directory.CreateTempSubdirectory("zaldaro-core").FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public void RecentFileListKeepsMostRecentFirstWithinItsCapAcrossSaves()
        {
            string file = Path.Combine(_dir, "recent.txt");
            // The list holds at most 3 names and is stored in the given file.
            var list = new RecentFileList(file, 3);
            int changes = 0;
            list.FileListChanged += (s, e) => changes++;

            foreach (var name in new[] { "a", "b", "c", "a", "d" })
            {
                // Traced: a gives [a], b gives [b,a], c gives [c,b,a], touching a again moves it
                // to the front as [a,c,b], and d gives [d,a,c], dropping b past the cap.
                list.TouchFile(name);
            }
            list.Save();

            // Every TouchFile raises FileListChanged, including the one that only reorders, so
            // five touches give five events.
            Assert.Equal(5, changes);
            Assert.Equal(new[] { "d", "a", "c" }, list.Filenames);
            // A new list read from the saved file must keep the same order.
            Assert.Equal(new[] { "d", "a", "c" }, new RecentFileList(file, 3).Filenames);
        }

        [Fact]
        public void ValidationErrorsSplitByTypeAndDuplicatesAreRemoved()
        {
            var errors = new ValidationErrorCollection();
            errors.Add(new ValidationError("missing exe"));
            errors.Add(new ValidationError("missing exe"));
            errors.Add(new ValidationError("missing exe", ValidationErrorType.Warning));
            errors.Add(new ValidationError("old version", ValidationErrorType.Warning));
            errors.Add(new ValidationError("built", ValidationErrorType.Info));

            // Count includes all five entries, while the Info entry is in neither the Errors nor
            // the Warnings list.
            Assert.Equal((5, 2, 2), (errors.Count, errors.Errors.Count, errors.Warnings.Count));

            // Only the repeated error is dropped. The warning with the same message stays because
            // its type differs, so five entries become four.
            errors.RemoveDuplicates();

            Assert.Equal(4, errors.Count);
            Assert.Equal(new[] { "missing exe" }, errors.Errors.Select(e => e.Message));
            Assert.Equal(new[] { "missing exe", "old version" }, errors.Warnings.Select(e => e.Message));
        }
    }
}
