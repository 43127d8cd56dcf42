/*
 * Tests for the main window that create it as Program does but without running its Load step, then
 * reach its private handlers and fields through reflection. Each test gets a fresh temp folder
 * that XDG_CONFIG_HOME points at. The preferences singleton is cleared on construction and on
 * disposal, so no test reuses preferences loaded for another. A test creates the form, either
 * empty or with a launch file, and calls NewProject or OpenProject as the menu would. It then
 * checks the project, the window title, the recent projects menu, the scheme box or the status
 * bar. SavedProject writes the two-scheme project on disk that the open, scheme and build tests
 * load.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZaldaRo.Configuration;
using ZaldaRo.Core;
using ZaldaRo.ProjectEditor;

namespace ZaldaRo.Presentation.Tests
{
    /// <summary>
    /// FrmMain is made as Program makes it; its Load step (the licence check, which the stand-in
    /// always refuses) is not run, and the tests drive what the menu handlers call.
    /// </summary>
    public class FrmMainTests : IDisposable
    {
        /// <summary>
        /// Unique per test instance because of the Guid; the "N" format gives 32 hex digits with no
        /// hyphens, so the name is safe as a folder name.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "zr-main-" + Guid.NewGuid().ToString("N"));
        private FrmMain _form;

        public FrmMainTests()
        {
            Directory.CreateDirectory(_dir);
            // The config lookup now resolves into the temp folder, and ResetPreferences must
            // follow so a cached instance loaded from elsewhere is not kept.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _dir);
            ResetPreferences();
        }

        public void Dispose()
        {
            // Only tests that build a form set _form; the signing and preferences tests leave it
            // null.
            if (_form != null) _form.Dispose();
            // Cleared again before the folder is deleted, so a later test does not keep
            // preferences that were read from a folder that no longer exists.
            ResetPreferences();
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Drops the loaded preferences, so the next use reads them from XDG_CONFIG_HOME again.
        /// </summary>
        internal static void ResetPreferences()
        {
            // Sets the private static _instance field to null. If that field is renamed, GetField
            // returns null and this line throws, which fails every test in this class and in
            // ProjectEditorTests.
            typeof(Preferences).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// Picks the first non-public instance method with this name and this many arguments, so
        /// overloads are told apart only by their count. It returns the method's result boxed, or
        /// null for void, and any exception thrown inside arrives wrapped in
        /// TargetInvocationException.
        /// </summary>
        private object Call(string method, params object[] args)
        {
            return typeof(FrmMain).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
                .First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(_form, args);
        }

        private T Field<T>(string name)
        {
            // Reads a private field off the current form and casts it to T; _form must be set
            // first or GetValue fails.
            return (T)typeof(FrmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_form);
        }

        /// <summary>
        /// Builds a project with schemes Test and Live, makes Test active, names the application
        /// "Saved App", saves it as Saved.cmproj in the temp folder and returns that path.
        /// </summary>
        private string SavedProject()
        {
            Project project = FrmMain.CreateNewProject();
            foreach (string name in new[] { "Test", "Live" })
            {
                MacroScheme scheme = project.MacroSet.GetNewScheme();
                scheme.Name = name;
                project.MacroSet.Schemes.Add(scheme);
            }
            project.MacroSet.ActiveSchemeName = "Test";
            project.GeneralInformation.ApplicationName = "Saved App";
            // Enough for the builder to accept it, so a build reaches the manifest library,
            // which Mono cannot run (DESIGN.md, "Runtimes").
            string exe = Path.Combine(_dir, "ZaldaRo.Core.exe");
            // The exe path has to name a real .NET assembly, so the Core assembly is copied under
            // an exe name.
            File.Copy(typeof(ValidationError).Assembly.Location, exe);
            project.FileInclusionRuleset.ExeFilename = exe;
            project.GeneralInformation.ManifestOutputDirectory = Path.Combine(_dir, "out");
            // Processor detection and signing are switched off so that reaching the manifest step
            // depends on neither.
            project.Properties.DetectProcessor = false;
            project.BuildSettings.SignManifests = false;
            string file = Path.Combine(_dir, "Saved.cmproj");
            project.Save(file);
            return file;
        }

        [Fact]
        public void NewProjectHasTheDefaultsAndAnUnsavedTitle()
        {
            _form = new FrmMain();
            // Runs the same method the New menu handler calls; it sets _currentProject.
            Call("NewProject");

            Project project = Field<Project>("_currentProject");
            Assert.Equal(("My Application", "1.0.0.0", "msil", true),
                (project.GeneralInformation.ApplicationName, project.GeneralInformation.ApplicationVersion.ToString(),
                 project.Properties.Processor, project.UpdateSettings.UpdatesEnabled));
            Assert.Equal((DeploymentPageGenerationMode.Auto, DeploymentPageOutputMode.Auto, SigningCertificateType.File),
                (project.BuildSettings.DeploymentPageGenerationMode, project.BuildSettings.DeploymentPageOutputMode,
                 project.BuildSettings.SigningCertificateType));
            // NewProject also publishes the project as the static Project.CurrentProject, which
            // other code reads.
            Assert.Same(project, Project.CurrentProject);
            // A new project has no file name, so the title shows "New Project", and the asterisk
            // marks it as unsaved.
            Assert.Equal("ZaldaRo [New Project*]", _form.Text);
        }

        [Fact]
        public void NewProjectSignsWithTheCertificateNamedOnTheBuildPage()
        {
            string pfx = Path.Combine(_dir, "key.pfx");
            // Mono reads a PKCS#12 file only in the older 3DES form.
            var openssl = System.Diagnostics.Process.Start("/bin/sh", "-c \"cd '" + _dir + "' && " +
                "openssl req -x509 -newkey rsa:2048 -nodes -keyout key.pem -out cert.pem -days 1 -subj /CN=ZaldaRo 2>/dev/null && " +
                "openssl pkcs12 -export -in cert.pem -inkey key.pem -out key.pfx -passout pass:secret -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1\"");
            // Waits so the pfx exists before the page reads it. The exit code is not checked, so a
            // missing openssl shows up later as a failure to load the certificate.
            openssl.WaitForExit();
            Project project = FrmMain.CreateNewProject();
            // Drives the build settings page as a user would: load the settings into it, type into
            // its text boxes, then SaveObject writes them back into project.BuildSettings.
            BuildSettingsEditor page = new BuildSettingsEditor();
            page.CurrentProject = project;
            page.LoadObject(project.BuildSettings);
            page.Controls.Find("txtSigningCert", true)[0].Text = pfx;
            page.Controls.Find("txtCertPwd", true)[0].Text = "secret";
            page.SaveObject();
            string file = Path.Combine(_dir, "Signed.cmproj");
            project.Save(file);
            // The password typed on the page must not appear as plain text in the saved project
            // file.
            Assert.DoesNotContain("secret", File.ReadAllText(file));
            // Reloads from disk so the resolver sees only what survived saving.
            project = new Project(file);

            var errors = new ValidationErrorCollection();
            // The resolver adds problems to errors rather than throwing. The test checks both the
            // certificate it picked and that no message is about the signing certificate.
            var descriptor = new ManifestBuilder.ProjectResolver(project, errors).ResolveDeploymentManifest(errors);

            // The thumbprint is compared with the certificate loaded directly from the same pfx
            // and password.
            Assert.Equal(new System.Security.Cryptography.X509Certificates.X509Certificate2(pfx, "secret").Thumbprint,
                descriptor.SigningCertificate.Thumbprint);
            Assert.DoesNotContain(errors.Errors, e => e.Message.Contains("Signing Certificate"));
        }

        [Fact]
        public void OpenedProjectIsMarkedDirtyByAnEditAndCleanAfterSaving()
        {
            string file = SavedProject();
            // The constructor stores the launch path in _launchedProjectFile. Because Load does
            // not run, the test opens the file itself.
            _form = new FrmMain(file);
            Call("OpenProject", Field<string>("_launchedProjectFile"));
            Assert.Equal("Saved App", Field<Project>("_currentProject").GeneralInformation.ApplicationName);
            Assert.Equal("ZaldaRo [Saved.cmproj]", _form.Text);

            // Invokes the handler for the editor's ObjectChanged event, with the form as sender;
            // it dirties the project and appends the asterisk to the title.
            Call("peMain_ObjectChanged", _form, EventArgs.Empty);
            Assert.Equal("ZaldaRo [Saved.cmproj*]", _form.Text);

            string copy = Path.Combine(_dir, "Copy.cmproj");
            // DoSaveProject returns true on success. Saving under a new path renames the title,
            // writes the .cmpuo user options file beside the project, and puts the path first in
            // the recent projects menu.
            Assert.True((bool)Call("DoSaveProject", copy));

            Assert.Equal("ZaldaRo [Copy.cmproj]", _form.Text);
            Assert.True(File.Exists(Path.Combine(_dir, "Copy.cmpuo")));
            Assert.Equal("Saved App", new Project(copy).GeneralInformation.ApplicationName);
            ToolStripMenuItem recent = Field<ToolStripMenuItem>("recentProjectsMainMenuItem");
            Assert.Equal(copy, recent.DropDownItems[0].Text);
        }

        [Fact]
        public void ActiveSchemeBoxListsTheSchemesAndSetsTheActiveOne()
        {
            _form = new FrmMain(SavedProject());
            Call("OpenProject", Field<string>("_launchedProjectFile"));
            ToolStripComboBox combo = Field<ToolStripComboBox>("_activeMacroSchemeCombo");

            // The box lists schemes in project order and selects the active one.
            Assert.Equal(new[] { "Test", "Live" }, combo.Items.Cast<string>());
            Assert.Equal("Test", combo.SelectedItem);

            // Setting SelectedItem raises the combo's selection event at once, and that event
            // writes the name back into the macro set and dirties the title.
            combo.SelectedItem = "Live";

            Assert.Equal("Live", Field<Project>("_currentProject").MacroSet.ActiveSchemeName);
            Assert.EndsWith("*]", _form.Text);
        }

        [Fact]
        public void BuildUnderMonoEndsInTheProgramsOwnMessage()
        {
            _form = new FrmMain(SavedProject());
            Call("OpenProject", Field<string>("_launchedProjectFile"));
            int boxes = 0;
            // A Windows Forms timer ticks on the UI thread. The modal box shown during
            // BuildProject runs its own message loop, which still dispatches Tick, so the timer
            // can count and close every modal form. Without it, Call would never return.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                {
                    boxes++;
                    box.Close();
                }
            };
            timer.Start();
            Call("BuildProject");
            // Disposed only after the build has returned, which means every modal box has been
            // closed.
            timer.Dispose();

            Assert.Equal("Build failed", Field<ToolStripStatusLabel>("sbField").Text);
            // Exactly one modal box is expected, the program's own failure message; its text is
            // also written to the crash dump file.
            Assert.Equal(1, boxes);
            Assert.Contains("unexpected errors during the build process",
                File.ReadAllText(FileManager.GetSpecialFilename(SpecialFiles.CrashDump)));
        }

        [Fact]
        public void CutKeyInATextFieldIsLeftToTheField()
        {
            _form = new FrmMain();
            Call("NewProject");
            TextBox field = (TextBox)_form.Controls.Find("txtCompanyName", true)[0];
            // 0x100 is WM_KEYDOWN. Reading field.Handle creates the native text box if it does not
            // exist yet.
            Message key = Message.Create(field.Handle, 0x100, (IntPtr)Keys.X, IntPtr.Zero);
            object[] args = { key, Keys.Control | Keys.X };

            // ProcessCmdKey is protected, so it is invoked through reflection on the text box
            // itself. A false result means nothing up the parent chain, such as a form menu
            // shortcut, took Ctrl+X, so the key reaches the field.
            bool taken = (bool)typeof(Control).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(field, args);

            Assert.False(taken);
        }

        [Fact]
        public void PreferencesDialogSavesWhatItMaps()
        {
            // The current value is flipped, so the test holds whatever the default is.
            bool overwrite = Preferences.Values.OverwriteManifests;
            using (DlgPreferences dialog = new DlgPreferences())
            {
                dialog.Show();
                CheckBox box = dialog.Controls.Find("chkOverwriteOnBuild", true).OfType<CheckBox>().Single();
                box.Checked = !overwrite;
                ComboBox startUp = dialog.Controls.Find("_startupProject", true).OfType<ComboBox>().Single();
                // Index 1 of the start-up list must map to StartUpAction.LastProject, as the final
                // assert shows.
                startUp.SelectedIndex = 1;
                // Calls the OK handler directly with a null sender instead of clicking the button.
                typeof(DlgPreferences).GetMethod("btnOK_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, EventArgs.Empty });
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }

            // Dropping the cached instance forces a reread from the temp folder. This proves the
            // values were written to disk and not only held in memory.
            ResetPreferences();
            Assert.Equal((!overwrite, StartUpAction.LastProject), (Preferences.Values.OverwriteManifests, Preferences.Values.StartUpAction));
        }
    }
}
