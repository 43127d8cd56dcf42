/*
 * Tests the manifest builder end to end. Each test makes a TempProject, with a real managed
 * assembly copied in as the exe, and changes its settings. It then calls Build, which saves and
 * reloads the project and runs ProjectBuilder. Finally it reads the written application and
 * deployment manifests back with ManifestReader and checks them. Because every Build and Reload
 * replaces t.Project, settings must be set on the current t.Project just before the build that
 * should see them. TempProject removes its temporary folder on Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;
using Xunit;
using ZaldaRo.Configuration;
using ZaldaRo.Core;
using ZaldaRo.ManifestBuilder;

namespace ZaldaRo.Tests
{
    /// <summary>
    /// Loading a project with relative paths switches the process's current directory, so these
    /// tests run apart from the others.
    /// </summary>
    [CollectionDefinition(nameof(ManifestBuilderTests), DisableParallelization = true)]
    public class ManifestBuilderCollection
    {
    }

    /// <summary>
    /// Builds a project made in a temporary folder through ProjectBuilder, as both programs do.
    /// </summary>
    [Collection(nameof(ManifestBuilderTests))]
    public class ManifestBuilderTests
    {
        [Theory]
        [InlineData("Live", DebugOrRelease.Release, true)]
        [InlineData("Test", DebugOrRelease.Debug, false)]
        public void Build_WritesManifestsAndPage_WithActiveMacroScheme(string scheme, DebugOrRelease mode, bool dotDeploy)
        {
            // These settings reach the builder only after Build saves the project and loads it
            // back.
            using var t = new TempProject();
            t.Project.MacroSet.ActiveSchemeName = scheme;
            t.Project.Properties.DebugOrRelease = mode;
            t.Project.Properties.UseDotDeployExt = dotDeploy;

            var errors = t.Build();

            Assert.Empty(errors.Errors);
            string version = t.ExeName.Version.ToString();
            // The output folder is out/[Env], with Env taken from the active scheme, so "Live"
            // gives out/live and "Test" gives out/test; the version folder under it is named after
            // the exe's assembly version.
            string outDir = Path.Combine(t.Root, "out", scheme.ToLower());
            string appDir = Path.Combine(outDir, version);
            // With UseDotDeployExt on, shipped files get ".deploy" appended, while the application
            // manifest read below keeps its plain name.
            string ext = dotDeploy ? ".deploy" : "";
            Assert.True(File.Exists(Path.Combine(appDir, "ZaldaRo.Core.exe" + ext)));
            Assert.True(File.Exists(Path.Combine(appDir, "data.dat" + ext)));
            // The config file holds "<!-- [Env] [DebugOrRelease] -->", so for the first case this
            // expects "<!-- live Release -->": the scheme's macro value and the build mode.
            Assert.Equal("<!-- " + scheme.ToLower() + " " + mode + " -->",
                File.ReadAllText(Path.Combine(appDir, "ZaldaRo.Core.exe.config" + ext)));

            var app = (ApplicationManifest)ManifestReader.ReadManifest(Path.Combine(appDir, "ZaldaRo.Core.exe.manifest"), false);
            Assert.Equal(t.ExeName.Name, app.EntryPoint.AssemblyIdentity.Name);
            Assert.Equal(version, app.EntryPoint.AssemblyIdentity.Version);
            Assert.Equal("ZaldaRo.Core.exe", app.EntryPoint.TargetPath);
            // data.dat came in through the *.dat rule marked FileType.Data, so it must be listed
            // as a data file with a hash.
            var data = app.FileReferences.FindTargetPath("data.dat");
            Assert.True(data.IsDataFile);
            Assert.False(string.IsNullOrEmpty(data.Hash));
            Assert.False(string.IsNullOrEmpty(app.EntryPoint.Hash));
            // The association was given as "tst" and a full icon path; the manifest holds ".tst"
            // and the bare file name.
            Assert.Equal(".tst", app.FileAssociations[0].Extension);
            Assert.Equal("doc.ico", app.FileAssociations[0].DefaultIcon);

            // The deployment manifest sits in the scheme folder, one level above the version
            // folder, and is named after the application name.
            var dep = (DeployManifest)ManifestReader.ReadManifest(Path.Combine(outDir, "TestApp.application"), false);
            Assert.Equal(TempProject.Url, dep.DeploymentUrl);
            Assert.Equal(dotDeploy, dep.MapFileExtensions);
            Assert.True(dep.UpdateEnabled);
            Assert.Equal(UpdateMode.Foreground, dep.UpdateMode);
            // Separators are normalised because the entry point path may be written with
            // backslashes.
            Assert.Equal(version + "/ZaldaRo.Core.exe.manifest", dep.EntryPoint.TargetPath.Replace('\\', '/'));
            Assert.False(string.IsNullOrEmpty(dep.EntryPoint.Hash));
            // A copy of the deployment manifest named with the version is written beside the plain
            // one.
            Assert.True(File.Exists(Path.Combine(outDir, "TestApp." + version + ".application")));

            string page = File.ReadAllText(Path.Combine(outDir, "TestApp.htm"));
            Assert.Contains("TestApp " + version, page);
            Assert.Contains("published by Acme", page);
            Assert.Contains("href=\"" + TempProject.Url + "\"", page);
            // No "[" left in the page means no macro in its template was left unreplaced.
            Assert.DoesNotContain("[", page);
        }

        [Fact]
        public void Build_UpdateSettingsAndExplicitPageReachOutput()
        {
            using var t = new TempProject();
            var u = t.Project.UpdateSettings;
            // Settings that differ from those of the first test: no check on every start, a
            // three-week interval, background updates and both enforce flags on.
            u.AlwaysCheckForUpdates = false; u.UpdateInterval = 3; u.UpdateIntervalUnit = UpdateUnit.Weeks;
            u.ForegroundUpdates = false; u.EnforceMinimumVersion = true; u.EnforceLatestVersion = true;
            var b = t.Project.BuildSettings;
            b.DeploymentPageOutputMode = DeploymentPageOutputMode.Explicit;
            b.DeploymentPageFile = "[Env]-[DebugOrRelease].htm";

            var errors = t.Build();

            Assert.Empty(errors.Errors);
            string outDir = Path.Combine(t.Root, "out", "live");
            var dep = (DeployManifest)ManifestReader.ReadManifest(Path.Combine(outDir, "TestApp.application"), false);
            // ForegroundUpdates false is written as Background update mode.
            Assert.Equal(UpdateMode.Background, dep.UpdateMode);
            Assert.Equal(3, dep.UpdateInterval);
            Assert.Equal(UpdateUnit.Weeks, dep.UpdateUnit);
            // With EnforceMinimumVersion on, the minimum required version equals the version just
            // built.
            Assert.Equal(t.ExeName.Version.ToString(), dep.MinimumRequiredVersion);
            // In Explicit mode DeploymentPageFile gives the page name, with its macros resolved:
            // "[Env]-[DebugOrRelease].htm" becomes "live-" plus the build mode plus ".htm".
            Assert.True(File.Exists(Path.Combine(outDir, "live-" + t.Project.Properties.DebugOrRelease + ".htm")));
        }

        [Fact]
        public void MaintainedFolderGivesTheSameInstallFolderWithOrWithoutTrailingSeparator()
        {
            using var t = new TempProject();
            string src = Path.Combine(t.Root, "src");
            // src/img/a.dat matches the *.dat rule only when the rule searches subfolders.
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(src, "img")).FullName, "a.dat"), "image");

            // Sets the single rule to recurse and keep folders under the given directory, builds,
            // and returns the application manifest's file target paths with forward slashes,
            // sorted so two results can be compared.
            string[] Entries(string directory)
            {
                // Each build reloads the project, so the rule is taken from the current one.
                var rule = t.Project.FileInclusionRuleset.Rules[0];
                rule.Recursive = true;
                rule.MaintainFolders = true;
                rule.Directory = directory;
                Assert.Empty(t.Build().Errors);
                string manifest = Path.Combine(t.Root, "out", "live", t.ExeName.Version.ToString(), "ZaldaRo.Core.exe.manifest");
                return ManifestReader.ReadManifest(manifest, false).FileReferences.Cast<FileReference>()
                    .Select(f => f.TargetPath.Replace('\\', '/')).OrderBy(p => p).ToArray();
            }

            string[] entries = Entries(src);
            Assert.Contains("img/a.dat", entries);
            // Adding a trailing separator to the rule's directory must give the same entries,
            // img/a.dat included.
            Assert.Equal(entries, Entries(src + Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// A shipped native manifest that lists an included assembly and another shipped native
        /// manifest as dependencies: the application manifest lists neither a second time.
        /// </summary>
        [Fact]
        public void Build_LeavesOutAssembliesThatAShippedNativeManifestLists()
        {
            using var t = new TempProject();
            string src = Path.Combine(t.Root, "src");
            // The assembly that defines Project is shipped as a managed library, and its identity
            // is used in the native manifest below.
            string lib = typeof(Project).Assembly.Location;
            File.Copy(lib, Path.Combine(src, Path.GetFileName(lib)));
            var id = AssemblyIdentity.FromManagedAssembly(lib);
            // Builds the text of a minimal win32 assembly manifest with the given name and
            // dependency elements.
            string Native(string name, string dependencies) =>
                "<assembly xmlns=\"urn:schemas-microsoft-com:asm.v1\" manifestVersion=\"1.0\"><assemblyIdentity name=\"" + name
                + "\" version=\"1.0.0.0\" type=\"win32\" />" + dependencies + "</assembly>";
            File.WriteAllText(Path.Combine(src, "Native.B.manifest"), Native("Native.B", ""));
            // Native.A depends on Native.B and on the copied library, whose identity is written
            // from the library's own name, version, key token, culture and architecture so the two
            // match.
            File.WriteAllText(Path.Combine(src, "Native.A.manifest"), Native("Native.A",
                "<dependency><dependentAssembly><assemblyIdentity name=\"Native.B\" version=\"1.0.0.0\" type=\"win32\" /></dependentAssembly></dependency>"
                + "<dependency><dependentAssembly><assemblyIdentity name=\"" + id.Name + "\" version=\"" + id.Version
                + "\" publicKeyToken=\"" + id.PublicKeyToken + "\" language=\"" + id.Culture + "\" processorArchitecture=\""
                + id.ProcessorArchitecture + "\" /></dependentAssembly></dependency>"));
            // The rule now ships the library and both native manifests as well as data.dat.
            t.Project.FileInclusionRuleset.Rules[0].IncludePattern = "*.dat,*.dll,*.manifest";
            // The library warns of any native assembly in an msil application
            t.Project.Properties.IgnoreWarnings = true;

            Assert.Empty(t.Build().Errors);

            string manifest = Path.Combine(t.Root, "out", "live", t.ExeName.Version.ToString(), "ZaldaRo.Core.exe.manifest");
            var names = ManifestReader.ReadManifest(manifest, false).AssemblyReferences.Cast<AssemblyReference>()
                .Select(a => a.AssemblyIdentity.Name).ToArray();
            // Native.A is kept, while Native.B and the library are left out because Native.A
            // already lists them.
            Assert.Contains("Native.A", names);
            Assert.DoesNotContain("Native.B", names);
            Assert.DoesNotContain(id.Name, names);
        }

        /// <summary>
        /// A rebuild that keeps reg-free COM data from the previous application manifest, shipped
        /// among the files as the build expects, still lists every assembly and file.
        /// </summary>
        [Fact]
        public void Rebuild_RetainingRegFreeComInfo_ListsWhatThePreviousManifestListed()
        {
            using var t = new TempProject();
            string src = Path.Combine(t.Root, "src");
            string lib = typeof(Project).Assembly.Location;
            File.Copy(lib, Path.Combine(src, Path.GetFileName(lib)));
            t.Project.FileInclusionRuleset.Rules[0].IncludePattern = "*.dat,*.dll,*.manifest";
            // The first build writes this manifest and the second build overwrites it in the same
            // place.
            string manifest = Path.Combine(t.Root, "out", "live", t.ExeName.Version.ToString(), "ZaldaRo.Core.exe.manifest");
            Assert.Empty(t.Build().Errors);
            // The previous application manifest is shipped among the sources so the second build
            // can take reg-free COM data from it.
            File.Copy(manifest, Path.Combine(src, "ZaldaRo.Core.exe.manifest"));
            t.Project.InstallationSettings.RetainRegFreeComInfo = true;

            Assert.Empty(t.Build().Errors);

            var app = ManifestReader.ReadManifest(manifest, false);
            // Both the data file and the library from the first build must still be listed after
            // the rebuild.
            Assert.NotNull(app.FileReferences.FindTargetPath("data.dat"));
            Assert.NotNull(app.AssemblyReferences.FindTargetPath(Path.GetFileName(lib)));
        }

        /// <summary>
        /// A project saved through a file name relative to the current folder, as the command-line
        /// builder's UpdateProject and the editor do when given one, keeps its paths relative.
        /// </summary>
        [Fact]
        public void ProjectSavedThroughARelativeFileNameKeepsRelativePaths()
        {
            using var t = new TempProject();
            // Reload gives the project a file under deploy/ before it is saved again through a
            // relative name.
            t.Reload();
            string current = Directory.GetCurrentDirectory();
            // The relative name resolves against the current directory, which the finally block
            // restores so later tests see the folder they expect.
            Directory.SetCurrentDirectory(t.Root);
            try
            {
                t.Project.Save(Path.Combine("deploy", "TestApp.cmproj"));
            }
            finally
            {
                Directory.SetCurrentDirectory(current);
            }

            string xml = File.ReadAllText(Path.Combine(t.Root, "deploy", "TestApp.cmproj"));
            // No absolute path under the temporary root may appear in the saved file.
            Assert.DoesNotContain(t.Root, xml);
            // Relative paths are written with a leading "." segment, for example
            // ExeFilename_relative holding ".", "..", "src" and the exe name joined by the
            // separator.
            string up = "." + Path.DirectorySeparatorChar + ".." + Path.DirectorySeparatorChar;
            Assert.Contains("ExeFilename_relative=\"" + up + Path.Combine("src", "ZaldaRo.Core.exe") + "\"", xml);
            Assert.Contains("Directory_relative=\"" + up + "src\"", xml);
        }

        [Theory]
        [InlineData(true, "Entry Point")]
        [InlineData(false, "does not exist")]
        public void Validate_ReportsErrorAndWritesNothing(bool noEntryPoint, string message)
        {
            using var t = new TempProject();
            if (noEntryPoint)
            {
                // With no exe name, validation must report the missing Entry Point.
                t.Project.FileInclusionRuleset.ExeFilename = "";
            }
            var errors = new ValidationErrorCollection();

            // createOutputDir is true only in the entry-point case, so the other case is the one
            // where the absent out folder is reported as not existing.
            new ManifestBuilder.ProjectBuilder(t.Reload(), true, createOutputDir: noEntryPoint, false, false).Validate(errors);

            Assert.Contains(errors.Errors, e => e.Message.Contains(message));
            // Validation alone writes nothing, even when it is allowed to create the output
            // folder.
            Assert.False(Directory.Exists(Path.Combine(t.Root, "out")));
        }

        [Theory]
        [InlineData("secret", false)]
        [InlineData("wrong", true)]
        public void Build_Signed_ReportsPlatformOrCertificateError(string password, bool wrongPassword)
        {
            using var t = new TempProject();
            string pfx = Path.Combine(t.Root, "key.pfx");
            // A self-signed certificate valid from yesterday to tomorrow is exported with the
            // password "secret"; the "wrong" case passes a different password.
            using var rsa = RSA.Create(2048);
            using var cert = new CertificateRequest("CN=ZaldaRo Test", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                .CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
            File.WriteAllBytes(pfx, cert.Export(X509ContentType.Pfx, "secret"));
            var b = t.Project.BuildSettings;
            b.SignManifests = true;
            b.SigningCertificateType = SigningCertificateType.File;
            b.SigningCertificate = pfx;
            b.SigningCertificatePwd = password;

            var errors = t.Build();

            // Both cases fail before anything is written under out.
            Assert.False(Directory.Exists(Path.Combine(t.Root, "out")));
            if (wrongPassword)
            {
                Assert.Contains(errors.Errors, e => e.Message.StartsWith("The Signing Certificate Password is not correct"));
                return;
            }
            // Resolving the descriptor directly exposes the certificate the builder loaded; the
            // build directory it creates is deleted straight after.
            var resolver = new ProjectResolver(t.Project, errors);
            var descriptor = resolver.ResolveApplicationManifest(errors);
            Directory.Delete(descriptor.BuildDirectory, true);
            Assert.Equal(cert.Thumbprint, descriptor.SigningCertificate.Thumbprint);
            // The error the platform itself gives when asked to sign a manifest
            string probe = Path.Combine(t.Root, "probe.manifest");
            File.WriteAllText(probe, "<assembly/>");
            // Signing a tiny manifest with the same certificate captures the platform's own
            // exception, and the builder's error must end with that same message.
            var platformError = Record.Exception(() => SecurityUtilities.SignFile(descriptor.SigningCertificate, null, probe));
            Assert.NotNull(platformError);
            Assert.Contains(errors.Errors, e => e.Message.StartsWith("Could not sign manifest [ZaldaRo.Core.exe.manifest]")
                && e.Message.EndsWith(platformError.Message));
        }
    }

    /// <summary>
    /// A small managed application (a built assembly copied in as the exe), a data file, a config
    /// text file holding macros, and a project that deploys them under out/[Env].
    /// </summary>
    internal sealed class TempProject : IDisposable
    {
        /// <summary>
        /// The deployment URL, which the tests expect back in the deployment manifest and in the
        /// page link.
        /// </summary>
        public const string Url = "http://example.com/apps/TestApp.application";
        /// <summary>
        /// Each instance gets its own temporary folder, deleted with all its contents on Dispose.
        /// </summary>
        public readonly string Root = Directory.CreateTempSubdirectory("zaldaro-mb").FullName;
        /// <summary>
        /// Name and version of the assembly copied in as the exe; tests use the version to find the
        /// version folder and to check the entry point identity.
        /// </summary>
        public readonly System.Reflection.AssemblyName ExeName = typeof(ValidationError).Assembly.GetName();
        /// <summary>
        /// Replaced by each Reload, so a reference held from before a build points to the old
        /// project.
        /// </summary>
        public Project Project = new Project();

        public TempProject()
        {
            string src = Path.Combine(Root, "src");
            Directory.CreateDirectory(src);
            // A real managed assembly is copied in so the builder can read an assembly identity
            // and version from the entry point.
            File.Copy(typeof(ValidationError).Assembly.Location, Path.Combine(src, "ZaldaRo.Core.exe"));
            File.WriteAllText(Path.Combine(src, "data.dat"), "data");
            File.WriteAllText(Path.Combine(src, "ZaldaRo.Core.exe.config"), "<!-- [Env] [DebugOrRelease] -->");
            File.WriteAllText(Path.Combine(src, "doc.ico"), "icon");

            var g = Project.GeneralInformation;
            g.ApplicationName = "TestApp";
            g.CompanyName = "Acme";
            g.DeploymentUrl = Url;
            // [Env] is resolved from the active scheme when building, which gives one output
            // folder per scheme.
            g.ManifestOutputDirectory = Path.Combine(Root, "out", "[Env]");
            var files = Project.FileInclusionRuleset;
            files.ExeFilename = Path.Combine(src, "ZaldaRo.Core.exe");
            files.ConfigFilename = Path.Combine(src, "ZaldaRo.Core.exe.config");
            // This is the only rule, so tests reach it as Rules[0].
            var rule = files.GetNewRule();
            rule.IncludeMode = FileIncludeMode.Directory;
            rule.Directory = src;
            rule.IncludePattern = "*.dat";
            rule.FileType = FileType.Data;
            files.Rules.Add(rule);
            var association = Project.InstallationSettings.GetNewFileAssociation();
            association.FileExtension = "tst";
            association.Description = "Test document";
            association.ProgId = "TestApp.Document";
            association.IconFileName = Path.Combine(src, "doc.ico");
            Project.InstallationSettings.FileAssociations.Add(association);
            Project.InstallationSettings.ExcludeDeploymentUrl = false;
            Project.BuildSettings.SignManifests = false;
            // .NET reports no processor architecture for an assembly, so it is set by hand
            Project.Properties.DetectProcessor = false;

            var macros = Project.MacroSet;
            // Env defaults to "default" and has one value per scheme, the lower-cased scheme name:
            // Test gives test and Live gives live.
            var env = macros.GetNewMacro();
            env.Name = "Env";
            env.DefaultValue = "default";
            foreach (string name in new[] { "Test", "Live" })
            {
                var scheme = macros.GetNewScheme();
                scheme.Name = name;
                macros.Schemes.Add(scheme);
                var value = env.GetNewValue();
                value.SchemeName = name;
                value.Value = name.ToLower();
                env.Values.Add(value);
            }
            macros.Macros.Add(env);
            // Live is active unless a test sets another scheme.
            macros.ActiveSchemeName = "Live";
        }

        /// <summary>
        /// Saves the project, with paths relative to it (../src), in a folder beside the sources
        /// and loads it back from its file, as the command-line builder does.
        /// </summary>
        public Project Reload()
        {
            // The deploy folder sits beside src, so paths saved relative to the project file go
            // through ../src.
            string file = Path.Combine(Directory.CreateDirectory(Path.Combine(Root, "deploy")).FullName, "TestApp.cmproj");
            Project.Save(file);
            // Returns the project loaded from the file and also keeps it as Project.
            return Project = new Project(file);
        }

        public ValidationErrorCollection Build()
        {
            var errors = new ValidationErrorCollection();
            // Manifests are overwritten so repeated builds in one test succeed, the output folder
            // is created, nothing is launched, and the second result is discarded.
            new ManifestBuilder.ProjectBuilder(Reload(), overwriteManifests: true, createOutputDir: true,
                launchPublishPage: false, launchOutputDirectory: false).Build(errors, out _);
            return errors;
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }
    }
}
