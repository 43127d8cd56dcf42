/*
 * Tests for the project editor control inside a shown form, run against a project that was saved
 * and then reloaded so it reflects what the file format keeps. The constructor builds the fixture.
 * It sets a company name and a timestamp URL, and adds a macro Server with a default value plus
 * one value for each of the Debug and Release schemes, with Debug active. It then registers the
 * project's macros with MacroManager. Tests find controls by walking the whole control tree, make
 * edits, and check that changes reach the project only after SaveProject and survive a save and
 * reload. A timer fills and closes the modal dialogs opened from the macro page, so the button
 * clicks return.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZaldaRo.Configuration;
using ZaldaRo.ManifestBuilder;
using ZaldaRo.Presentation.Forms;

namespace ZaldaRo.Presentation.Tests
{
    public class ProjectEditorTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "zr-pe-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The editor needs a visible parent so its controls get handles and the layout bounds the
        /// tests check.
        /// </summary>
        private readonly Form _host = new Form();
        private readonly ProjectEditor _editor;
        private readonly Project _project;

        /// <summary>
        /// A project saved by the model with two schemes and a macro valued per scheme, read back
        /// from disk and shown in a ProjectEditor on a visible form; preferences live in the temp dir.
        /// </summary>
        public ProjectEditorTests()
        {
            Directory.CreateDirectory(_dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _dir);
            FrmMainTests.ResetPreferences();

            Project p = new Project();
            p.GeneralInformation.CompanyName = "Contoso";
            p.BuildSettings.SigningCertificateTimestamp = "http://ts.example";
            Macro macro = p.MacroSet.GetNewMacro();
            macro.Name = "Server";
            macro.DefaultValue = "default.example";
            foreach (string name in new[] { "Debug", "Release" })
            {
                MacroScheme scheme = p.MacroSet.GetNewScheme();
                scheme.Name = name;
                p.MacroSet.Schemes.Add(scheme);
                MacroValue value = macro.GetNewValue();
                value.SchemeName = name;
                value.Value = name.ToLower() + ".example";
                macro.Values.Add(value);
            }
            p.MacroSet.Macros.Add(macro);
            p.MacroSet.ActiveSchemeName = "Debug";
            p.Save(Path.Combine(_dir, "App.cmproj"));
            // Reloaded from the file, so tests see what was read from disk, and Filename is set
            // for the later parameterless Save calls.
            _project = new Project(p.Filename);

            _editor = new ProjectEditor();
            _editor.Dock = DockStyle.Fill;
            _host.Controls.Add(_editor);
            _host.Show();
            _editor.LoadProject(_project);
            // Registers the macros only after the editor has the project; the macro test later
            // reads the names and schemes back from MacroManager.
            MacroManager.RegisterProjectMacros(_project);
        }

        public void Dispose()
        {
            // Disposing the host disposes the editor inside it as well.
            _host.Dispose();
            FrmMainTests.ResetPreferences();
            Directory.Delete(_dir, true);
        }

        private static T Find<T>(Control parent, string name = null) where T : Control
        {
            // Takes the first control of type T in depth-first order, checking a parent before its
            // children, and optionally matches on Name. First throws if none is found, which fails
            // the test.
            return AllControls(parent).OfType<T>().First(c => name == null || c.Name == name);
        }

        private static Control[] AllControls(Control parent)
        {
            // Flattens the tree in pre-order, leaving out the parent itself. For example, a page
            // holding a panel with one button yields [panel, button].
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c))).ToArray();
        }

        private string ShownValue(string macro)
        {
            // The macro list is taken to be the last ListView in the page's tree. SubItems[1] is
            // its second column, which holds the value for the active scheme, as the switching
            // test shows.
            ListView macros = AllControls(_editor.MacroSetEditor).OfType<ListView>().Last();
            return macros.Items.Cast<ListViewItem>().First(i => i.Text == macro).SubItems[1].Text;
        }

        /// <summary>
        /// Clicks a button of the macro page; a timer fills the modal dialog it opens and presses
        /// OK, and closes the dialog if it is still open, so none is left behind.
        /// </summary>
        private void AddThroughDialog(string button, Action<Control> fill)
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            // Each tick looks for a visible mapper dialog and does nothing until one opens. The
            // timer is stopped first so fill runs only once.
            timer.Tick += delegate
            {
                UiMapperForm dialog = Application.OpenForms.OfType<UiMapperForm>().FirstOrDefault(f => f.Visible);
                if (dialog == null) return;
                timer.Stop();
                fill(dialog);
                ((Button)dialog.AcceptButton).PerformClick();
                // If the accept button left the dialog open, for example because a check failed,
                // it is closed so the modal call returns.
                if (dialog.Visible) dialog.Close();
            };
            timer.Start();
            // Only a button drawn inside the page can be clicked by the user.
            Button shown = Find<Button>(_editor.MacroSetEditor, button);
            // The button's bounds must lie within the page's client area.
            Assert.True(_editor.MacroSetEditor.ClientRectangle.Contains(shown.Bounds), shown.Bounds + " lies outside the page");
            shown.PerformClick();
            // PerformClick returns only after the modal dialog has closed, so the timer is no
            // longer needed.
            timer.Dispose();
        }

        [Fact]
        public void ChangeInAPageIsSavedIntoTheProjectAndReported()
        {
            Assert.Equal("Contoso", Find<TextBox>(_editor, "txtCompanyName").Text);
            Assert.Equal("http://ts.example", Find<TextBox>(_editor, "txtCertUrl").Text);
            Assert.Equal("debug.example", ShownValue("Server"));

            int changes = 0;
            // The handler is attached after the initial load, so only the edit below is counted.
            _editor.ObjectChanged += delegate { changes++; };
            Find<TextBox>(_editor, "txtCompanyName").Text = "Fabrikam";
            Assert.True(changes > 0);
            // Editing raises ObjectChanged, but the project still holds the old value until
            // SaveProject copies the page values into it.
            Assert.Equal("Contoso", _project.GeneralInformation.CompanyName);

            _editor.SaveProject();
            Assert.Equal("Fabrikam", _project.GeneralInformation.CompanyName);
            // Save with no path writes to the file the project was loaded from.
            _project.Save();
            Assert.Equal("Fabrikam", new Project(_project.Filename).GeneralInformation.CompanyName);
        }

        [Fact]
        public void EveryPageIsReachableAndHelpFollowsTheSelection()
        {
            ListBox pages = Find<ListBox>(_editor);
            HelpArea help = Find<HelpArea>(_editor);
            ProjectNodeEditor[] items = pages.Items.Cast<ProjectNodeEditor>().ToArray();
            // There are eight distinct page types, and the file and macro pages must be among
            // them.
            Assert.Equal(8, items.Select(p => p.GetType()).Distinct().Count());
            Assert.Contains(_editor.FileEditor, items);
            Assert.Contains(_editor.MacroSetEditor, items);

            foreach (ProjectNodeEditor page in items)
            {
                // Selecting a list item must show that page alone and point the help area at it.
                pages.SelectedItem = page;
                Assert.NotEqual("", pages.GetItemText(page));
                Assert.True(page.Visible);
                Assert.Equal(1, items.Count(p => p.Visible));
                Assert.Equal(page.Context, _editor.CurrentHelpContext);
                Assert.Same(page, help.ActiveHelpControl);
                // However small the area, the panel scrolls over the whole page and every field lies on it.
                Assert.True(page.Parent.DisplayRectangle.Contains(page.Bounds), page.Bounds + " beyond " + page.Parent.DisplayRectangle);
                Assert.All(page.Controls.Cast<Control>(), c => Assert.True(page.ClientRectangle.Contains(c.Bounds), c.Name + " " + c.Bounds));
            }
            // Each page must have its own help context.
            Assert.Equal(items.Length, items.Select(p => p.Context).Distinct().Count());

            Assert.True(help.Visible);
            // Invokes the close link handler with null arguments. Closing hides the panel and
            // stores ShowHelpPanel as false, which the reread preferences confirm.
            typeof(HelpArea).GetMethod("CloseHelpLinkLabel_LinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(help, new object[] { null, null });
            Assert.False(help.Visible);
            FrmMainTests.ResetPreferences();
            Assert.False(Preferences.Values.ShowHelpPanel);
        }

        [Fact]
        public void SchemeAndMacroAddedOnTheMacroPageAreInTheSavedProject()
        {
            // Selecting the macro page makes it visible and laid out, so its buttons pass the
            // bounds check in AddThroughDialog.
            Find<ListBox>(_editor).SelectedItem = _editor.MacroSetEditor;
            int changes = 0, macroEvents = 0;
            _editor.ObjectChanged += delegate { changes++; };
            EventHandler seen = delegate { macroEvents++; };
            MacroManager.MacrosChanged += seen;

            AddThroughDialog("AddScheme", d => Find<TextBox>(d, "_nameTextBox").Text = "Staging");
            AddThroughDialog("AddMacro", d =>
            {
                Find<TextBox>(d, "_nameTextBox").Text = "Port";
                // The macro dialog holds one value TextBox per scheme, each tagged with its
                // MacroScheme. Finding Staging shows that the dialog already lists the scheme
                // added just before.
                AllControls(d).OfType<TextBox>().First(t => t.Tag is MacroScheme && ((MacroScheme)t.Tag).Name == "Staging").Text = "8080";
            });
            MacroManager.MacrosChanged -= seen;
            // One MacrosChanged event is expected for each dialog confirmed.
            Assert.Equal(2, macroEvents);
            Assert.True(changes >= 2);
            // The macro names MacroManager reports are written in square brackets.
            Assert.Contains("[Port]", MacroManager.CurrentProjectMacroNames);
            Assert.Contains("Staging", MacroManager.CurrentProjectMacroSchemes.Select(s => s.Name));

            _editor.SaveProject();
            _project.Save();
            MacroSet saved = new Project(_project.Filename).MacroSet;
            // The new scheme is appended after the loaded ones.
            Assert.Equal(new[] { "Debug", "Release", "Staging" }, saved.Schemes.Select(s => s.Name));
            Macro port = saved.Macros.Single(m => m.Name == "Port");
            Assert.Equal("8080", port.GetSchemeValue("Staging"));
        }

        [Fact]
        public void SwitchingTheActiveSchemeChangesTheValuesShown()
        {
            Assert.Equal("debug.example", ShownValue("Server"));
            _project.MacroSet.ActiveSchemeName = "Release";
            // ActiveMacroSchemeChanged is called after each change so the list is redrawn for the
            // new scheme.
            _editor.MacroSetEditor.ActiveMacroSchemeChanged();
            Assert.Equal("release.example", ShownValue("Server"));
            // No scheme is named "None", so the shown value falls back to the macro's default
            // value.
            _project.MacroSet.ActiveSchemeName = "None";
            _editor.MacroSetEditor.ActiveMacroSchemeChanged();
            Assert.Equal("default.example", ShownValue("Server"));
        }
    }
}
