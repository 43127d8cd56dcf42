using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using Xunit;
using ZaldaRo.Configuration;
using ZaldaRo.Core;
using ZaldaRo.Presentation;
using ZaldaRo.Presentation.Controls;
using ZaldaRo.Presentation.Forms;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZaldaRo.Presentation.Tests
{
    public class EditorTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so each test gets its own folder, and Dispose
        /// deletes it.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "zr-pres-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The editors are added to this form so they have a parent; Dispose releases it with them.
        /// </summary>
        private readonly Form _host = new Form();

        public EditorTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            _host.Dispose();
            Directory.Delete(_dir, true);
        }

        /// <summary>A project written to disk by the model and read back, with a few values set.</summary>
        private Project LoadProject()
        {
            Project p = new Project();
            p.GeneralInformation.CompanyName = "Contoso";
            p.FileInclusionRuleset.RemoveDuplicates = false;
            p.InstallationSettings.TrustLevel = "Internet";
            p.UpdateSettings.MinimumVersion = new WildCardVersion(1, 2, 0, 0);
            p.BuildSettings.SigningCertificateTimestamp = "http://ts.example";
            p.Properties.DebugOrRelease = DebugOrRelease.Debug;
            // The schemes "Debug" and "Release" and the macro "Version" are the names the
            // unique-name test repeats in another case.
            foreach (string name in new[] { "Debug", "Release" })
            {
                MacroScheme scheme = p.MacroSet.GetNewScheme();
                scheme.Name = name;
                p.MacroSet.Schemes.Add(scheme);
            }
            Macro macro = p.MacroSet.GetNewMacro();
            macro.Name = "Version";
            p.MacroSet.Macros.Add(macro);
            FileInclusionRule rule = p.FileInclusionRuleset.GetNewRule();
            rule.RuleName = "Main";
            rule.File = Path.Combine(_dir, "App.exe");
            rule.DownloadGroup = "Extras";
            p.FileInclusionRuleset.Rules.Add(rule);
            FileAssociation association = p.InstallationSettings.GetNewFileAssociation();
            association.Description = "ZaldaRo file";
            p.InstallationSettings.FileAssociations.Add(association);
            string file = Path.Combine(_dir, "App.cmproj");
            // The project is saved and read back, so each editor sees a project as it comes from
            // disk.
            p.Save(file);
            return new Project(file);
        }

        /// <summary>
        /// This returns the control's value in the same form Read gives for the node, so the two
        /// compare directly. Any control type not listed here fails the cast to VersionEditor.
        /// </summary>
        private static object Get(Control c)
        {
            if (c is TextBox) return ((TextBox)c).Text;
            if (c is CheckBox) return ((CheckBox)c).Checked;
            // SelectedValue must match the node property's type, for example a DebugOrRelease
            // value.
            if (c is ComboBox) return ((ComboBox)c).SelectedValue;
            return ((VersionEditor)c).Version.ToString();
        }

        private static void Set(Control c, object value)
        {
            if (c is TextBox) ((TextBox)c).Text = (string)value;
            else if (c is CheckBox) ((CheckBox)c).Checked = (bool)value;
            else if (c is ComboBox) ((ComboBox)c).SelectedValue = value;
            else ((VersionEditor)c).Version = new WildCardVersion((string)value);
        }

        private static object Read(object node, string property)
        {
            object v = node.GetType().GetProperty(property).GetValue(node, null);
            // A WildCardVersion is compared by its text, so the asserts do not depend on how the
            // type defines equality.
            return v is WildCardVersion ? v.ToString() : v;
        }

        /// <summary>
        /// Each entered value must differ from what LoadProject leaves on the node, or the NotEqual
        /// check before editing fails. "Output" edits GeneralInformation, as the switch below
        /// shows.
        /// </summary>
        public static TheoryData<string, string, string, object> Pages = new TheoryData<string, string, string, object>
        {
            // editor, control, node property, value entered
            { "General", "txtCompanyName", "CompanyName", "Fabrikam" },
            { "Output", "txtDepManToAppMan", "DepManToAppManPath", "App_1_0" },
            { "Files", "_removeDuplicatesChk", "RemoveDuplicates", true },
            { "Trust", "cmbTrustLevel", "TrustLevel", "Full Trust" },
            { "Advanced", "chkInstall", "InstallApplication", false },
            { "Updates", "veMinimumVersion", "MinimumVersion", "2.0.1.5" },
            { "Build", "txtCertUrl", "SigningCertificateTimestamp", "http://ts2.example" },
            { "Properties", "cmbDebugOrRelease", "DebugOrRelease", DebugOrRelease.Release },
            { "Rule", "cmbFileGroup", "DownloadGroup", "Help" },
            { "Association", "_descriptionTextBox", "Description", "Other file" },
            { "Macro", "_defaultValueTextBox", "DefaultValue", "2.0" },
            { "Scheme", "_descriptionTextBox", "Description", "Debug build" },
        };

        /// <summary>
        /// The steps run in this order: loading leaves the editor clean with no events; an edit
        /// marks it dirty but leaves the node unchanged; revert restores the control; save writes
        /// the node; a reload from file shows the value was kept.
        /// </summary>
        [Theory]
        [MemberData(nameof(Pages))]
        public void EditorLoadsNodeReportsChangeSavesAndCancels(string page, string controlName, string property, object entered)
        {
            Project project = LoadProject();
            UiMapperControl editor;
            Func<Project, object> nodeOf;
            switch (page)
            {
                case "General": editor = new GeneralInformationEditor(); nodeOf = q => q.GeneralInformation; break;
                case "Output": editor = new OutputSettingsEditor(); nodeOf = q => q.GeneralInformation; break;
                case "Files": editor = new FileInclusionRulesetEditor(); nodeOf = q => q.FileInclusionRuleset; break;
                case "Trust": editor = new TrustLevelsEditor(); nodeOf = q => q.InstallationSettings; break;
                case "Advanced": editor = new AdvancedOptionsEditor(); nodeOf = q => q.InstallationSettings; break;
                case "Updates": editor = new UpdateSettingsEditor(); nodeOf = q => q.UpdateSettings; break;
                case "Build": editor = new BuildSettingsEditor(); nodeOf = q => q.BuildSettings; break;
                case "Properties": editor = new ProjectPropertiesEditor(); nodeOf = q => q.Properties; break;
                case "Rule": editor = new FileInclusionRuleEditor(new StringCollection { "Extras", "Help" }); nodeOf = q => q.FileInclusionRuleset.Rules[0]; break;
                case "Association": editor = new FileAssociationEditor(new string[0], new string[0]); nodeOf = q => q.InstallationSettings.FileAssociations[0]; break;
                case "Macro": editor = new MacroEditor(project.MacroSet.Schemes, new string[0]); nodeOf = q => q.MacroSet.Macros[0]; break;
                default: editor = new MacroSchemeEditor(new string[0]); nodeOf = q => q.MacroSet.Schemes[0]; break;
            }
            object node = nodeOf(project);
            // Only ProjectNodeEditor editors take a project.
            if (editor is ProjectNodeEditor) ((ProjectNodeEditor)editor).CurrentProject = project;
            // With a parent, data-bound combo boxes get the form's BindingContext and fill their
            // items.
            _host.Controls.Add(editor);
            // Find searches child controls at every depth. An unknown name gives an empty array,
            // so [0] throws.
            Control control = editor.Controls.Find(controlName, true)[0];

            int changes = 0;
            // The handler is attached before LoadObject, so any event raised by loading would be
            // counted and fail the zero check.
            editor.ObjectChanged += delegate { changes++; };
            editor.LoadObject(node);
            object original = Read(node, property);
            Assert.Equal(original, Get(control));
            Assert.NotEqual(original, entered);
            Assert.False(editor.IsObjectDirty);
            Assert.Equal(0, changes);

            Set(control, entered);
            Assert.True(changes > 0);
            Assert.True(editor.IsObjectDirty);
            Assert.Equal(original, Read(node, property));

            editor.RevertObject();
            Assert.Equal(original, Get(control));
            Assert.False(editor.IsObjectDirty);

            Set(control, entered);
            editor.SaveObject();
            Assert.Equal(entered, Read(node, property));

            project.Save();
            // A fresh Project read from the file shows that the value reached disk, not just the
            // object in memory.
            Assert.Equal(entered, Read(nodeOf(new Project(project.Filename)), property));
        }

        /// <summary>
        /// Shows the dialog, clicks OK and returns how many message boxes it raised; a timer
        /// closes each one, so no modal box stays open.
        /// </summary>
        private static int ClickOk(UiMapperForm form)
        {
            int boxes = 0;
            // A WinForms timer ticks through the message loop, which a modal message box keeps
            // running. So the tick closes each box while PerformClick is still blocked inside the
            // OK handler.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // The forms are copied first because Close changes Application.OpenForms during
                // the loop.
                foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
                {
                    if (!(f is UiMapperForm) && f.Modal) { boxes++; f.Close(); }
                }
            };
            // The dialog is shown so the tests can check afterwards that it is still visible.
            if (!form.Visible) form.Show();
            timer.Start();
            ((Button)form.AcceptButton).PerformClick();
            timer.Dispose();
            return boxes;
        }

        [Fact]
        public void RequiredFieldLeftEmptyKeepsDialogOpenUntilFilled()
        {
            Project project = LoadProject();
            FileAssociation association = project.InstallationSettings.GetNewFileAssociation();
            FileAssociationEditor editor = new FileAssociationEditor(new string[0], new string[0]);
            editor.LoadObject(association);
            editor.CurrentProject = project;
            using (UiMapperForm form = new UiMapperForm(editor, "Add new File Association"))
            {
                // With the required fields empty, OK raises exactly one message box, keeps the
                // dialog open and leaves the association untouched.
                Assert.Equal(1, ClickOk(form));
                Assert.True(form.Visible);
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
                Assert.False(form.ObjectEdited);
                Assert.Equal("", association.FileExtension);

                editor.Controls.Find("_extensionTextBox", true)[0].Text = "zrp";
                editor.Controls.Find("_descriptionTextBox", true)[0].Text = "ZaldaRo file";
                editor.Controls.Find("_iconFileTextBox", true)[0].Text = "zrp.ico";
                Assert.Equal(0, ClickOk(form));
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.True(form.ObjectEdited);
                Assert.Equal("zrp", association.FileExtension);
                // The ProgId is derived from the extension: "zrp" gives "zrpId".
                Assert.Equal("zrpId", association.ProgId);
            }
        }

        /// <summary>
        /// The names entered differ from the existing ones only in case ("VERSION" against
        /// "Version"), so the check ignores case.
        /// </summary>
        [Theory]
        [InlineData("macro", "VERSION")]
        [InlineData("scheme", "release")]
        public void UniqueNameRejectsExistingMacroOrScheme(string kind, string existing)
        {
            MacroSet set = LoadProject().MacroSet;
            ProjectNodeEditor editor;
            object edited;
            if (kind == "macro")
            {
                edited = set.GetNewMacro();
                editor = new MacroEditor(set.Schemes, set.Macros.ConvertAll(m => m.Name).ToArray());
            }
            else
            {
                edited = set.GetNewScheme();
                editor = new MacroSchemeEditor(new System.Collections.Generic.List<MacroScheme>(set.Schemes).ConvertAll(m => m.Name).ToArray());
            }
            editor.LoadObject(edited);
            using (UiMapperForm form = new UiMapperForm(editor, kind))
            {
                Control name = editor.Controls.Find("_nameTextBox", true)[0];
                name.Text = existing;
                Assert.Equal(1, ClickOk(form));
                Assert.True(form.Visible);
                // A rejected name is never written to the object, which keeps its new, empty name.
                Assert.Equal("", Read(edited, "Name"));

                name.Text = "Other";
                Assert.Equal(0, ClickOk(form));
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal("Other", Read(edited, "Name"));
            }
        }

        [Theory]
        [InlineData(false, "1.2.3.4", "1.2.3.4")]
        [InlineData(true, "1.2.3.*", "1.2.3.*")]
        [InlineData(false, "1.2.3.*", "1.2.3.0")]
        public void VersionEditorRoundTripsWildcardOnlyWhereAllowed(bool allowWild, string entered, string readBack)
        {
            VersionEditor editor = new VersionEditor();
            editor.AllowRevisionWildChars = allowWild;
            editor.Version = new WildCardVersion(entered);
            Assert.Equal(readBack, editor.Version.ToString());
        }

        private class KeyBox : VersionNoTextBox
        {
            /// <summary>
            /// This exposes the protected OnKeyDown; true means the box would drop the key.
            /// </summary>
            public bool Suppressed(Keys keys)
            {
                KeyEventArgs e = new KeyEventArgs(keys);
                OnKeyDown(e);
                return e.SuppressKeyPress;
            }
        }

        [Fact]
        public void VersionBoxTakesWildcardFromKeypadAndShiftedEight()
        {
            KeyBox box = new KeyBox();
            box.AllowWildChars = true;
            Assert.False(box.Suppressed(Keys.Multiply));
            // Shift+8 is "*" on a US keyboard; Keys.Multiply is the "*" on the keypad.
            Assert.False(box.Suppressed(Keys.D8 | Keys.Shift));
        }

        private class WordList : ListViewBase
        {
            protected override System.Collections.IList GetItems()
            {
                // The words sort one way by text (aaa, b, cc) and another by length (b, cc, aaa),
                // so the first item shows which order was used.
                return new[] { "cc", "aaa", "b" };
            }
        }

        [Fact]
        public void ListViewSortsByColumnAfterCustomSorterCleared()
        {
            WordList list = new WordList();
            _host.Controls.Add(list);
            list.AddColumn("Length", "Length", 50);
            list.ListSorter = System.Collections.Comparer.Default;
            _host.Show();
            list.RefreshData();
            // While ListSorter is set, it decides the order: Comparer.Default puts "aaa" first.
            Assert.Equal("aaa", list.TheList.Items[0].Tag);
            list.ListSorter = null;
            // OnColumnClick is protected, so a click on the header is simulated by calling it
            // through reflection.
            typeof(ListView).GetMethod("OnColumnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(list.TheList, new object[] { new ColumnClickEventArgs(0) });
            Assert.Equal("b", list.TheList.Items[0].Tag);
        }

        [Fact]
        public void RadioButtonWithNullValueCheckedForNullProperty()
        {
            RadioButton button = new RadioButton();
            // A new ListViewItem has a null Tag, so a map whose value is null must check its
            // button.
            new ObjectUiRadioButtonMap("Tag", button, null).Load(new ListViewItem());
            Assert.True(button.Checked);
        }

        [Fact]
        public void PreferencesSurviveSaveAndNewLoad()
        {
            // The environment and the static Preferences are shared by the whole process, which is
            // why the tests in this assembly do not run in parallel.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _dir);
            FrmMainTests.ResetPreferences();
            int changes = 0;
            EventHandler changed = delegate { changes++; };
            Preferences.ValuesChanged += changed;

            PreferencesNode values = Preferences.Values;
            Assert.StartsWith(_dir, FileManager.GetSpecialFilename(SpecialFiles.PreferencesFile));
            string[] names = { "AutoInsertDbgMacro", "OverwriteManifests", "ShowPublishPage", "ShowOutputDirectory", "CreateMissingDirectories", "ShowHelpPanel", "StartMaximised" };
            foreach (string name in names)
                typeof(PreferencesNode).GetProperty(name).SetValue(values, !(bool)Read(values, name), null);
            values.StartUpAction = StartUpAction.LastProject;
            Preferences.Instance.Save();
            // The handler is removed before the assert because the static event would otherwise
            // keep counting during later tests.
            Preferences.ValuesChanged -= changed;
            // Seven flags plus StartUpAction give 8 events.
            Assert.Equal(names.Length + 1, changes);

            FrmMainTests.ResetPreferences();
            PreferencesNode loaded = Preferences.Values;
            // A new instance shows the values were read from the file, not taken from the cached
            // instance.
            Assert.NotSame(values, loaded);
            Assert.Equal(StartUpAction.LastProject, loaded.StartUpAction);
            foreach (string name in names)
                Assert.Equal(Read(values, name), Read(loaded, name));
            // The reset stops a later test from reusing an instance tied to this test's folder,
            // which Dispose deletes.
            FrmMainTests.ResetPreferences();
        }

        [Fact]
        public void IconsLoadFromEmbeddedResources()
        {
            Icons.Initialise();
            Assert.Equal(9, Icons.Images.Images.Count);
            Assert.NotNull(Icons.GetIcon(Icons.MOVE_DOWN));
        }
    }
}
