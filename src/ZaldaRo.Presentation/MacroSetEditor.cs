/*
 * Edits a project's macro schemes and macros in two list views, each with Add, Edit and Remove
 * buttons. The MacroSet comes from the mapper, and both lists are redrawn from it on load and when
 * the active scheme changes. Add builds a new item and appends it only when the dialog succeeds,
 * Edit changes the selected item in place, and Remove drops it at once. Each accepted change goes
 * through Changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZaldaRo.Configuration;
using ZaldaRo.ManifestBuilder;
using ZaldaRo.Presentation.Controls;
using ZaldaRo.Presentation.Forms;

namespace ZaldaRo.Presentation
{
    /// <summary>
    /// Lists the project's macro schemes and macros and edits them through MacroSchemeEditor and
    /// MacroEditor. The lists of the loaded MacroSet are changed in place, as AdvancedOptionsEditor
    /// does with file associations, so SaveObject has nothing more to write.
    /// </summary>
    public class MacroSetEditor : ProjectNodeEditor
    {
        private ListView _schemesList;
        private ListView _macrosList;

        public MacroSetEditor()
        {
            // Sized first, so the anchored controls added below keep their distance from the right edge.
            Size = new Size(670, 340);
            // The second block starts at 170: the first list ends at 29 + 135 = 164 below its top,
            // which leaves a 6-pixel gap.
            _schemesList = AddList("Macro Schemes", 0, "Description", "Scheme", AddScheme_Click, EditScheme_Click, RemoveScheme_Click);
            _macrosList = AddList("Macros", 170, "Value in Active Scheme", "Macro", AddMacro_Click, EditMacro_Click, RemoveMacro_Click);

            InitialiseMapper();
        }

        protected override void OnObjectLoaded()
        {
            base.OnObjectLoaded();
            // RefreshLists reads the set through UiMapper.Object, so it runs after the base has
            // handled the load.
            RefreshLists();
        }

        protected override string GetMapperName()
        {
            return "MacroSetEditor";
        }

        public override string DisplayName
        {
            get { return "Macros"; }
        }

        public override string Summary
        {
            get
            {
                return "Define your own macros here and use them as [Name] in the other pages.\n" +
                    "Each macro has a default value and may have a value per scheme; the active scheme chosen on the toolbar decides which value a build uses.";
            }
        }

        /// <summary>
        /// Casts the mapper's object, so anything other than a MacroSet makes each use throw.
        /// </summary>
        private MacroSet MacroSet
        {
            get { return (MacroSet)UiMapper.Object; }
        }

        /// <summary>
        /// Shows the macro values of the newly active scheme.
        /// </summary>
        public void ActiveMacroSchemeChanged()
        {
            RefreshLists();
        }

        /// <summary>
        /// Adds a header, a two-column list and three buttons to its right, all placed from top.
        /// The edit handler is also wired to the list's double-click.
        /// </summary>
        private ListView AddList(string title, int top, string valueColumn, string itemName, EventHandler add, EventHandler edit, EventHandler remove)
        {
            GroupHeader header = new GroupHeader();
            header.Text = title;
            header.Location = new Point(0, top);
            header.Size = new Size(670, 26);
            header.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(header);

            ListView list = new ListView();
            list.View = View.Details;
            list.FullRowSelect = true;
            list.HideSelection = false;
            list.MultiSelect = false;
            list.Columns.Add("Name", 180);
            list.Columns.Add(valueColumn, 370);
            list.Location = new Point(3, top + 29);
            list.Size = new Size(580, 135);
            list.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            list.DoubleClick += edit;
            Controls.Add(list);

            string[] texts = { "Add...", "Edit...", "Remove" };
            EventHandler[] handlers = { add, edit, remove };
            for (int i = 0; i < texts.Length; i++)
            {
                Button button = new Button();
                button.Text = texts[i];
                // Named e.g. "AddMacro", so the buttons can be told apart.
                button.Name = texts[i].TrimEnd('.') + itemName;
                // The buttons are 29 pixels apart: Add at top + 29, Edit at top + 58 and Remove at
                // top + 87.
                button.Location = new Point(589, top + 29 + i * 29);
                button.Size = new Size(75, 23);
                button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                button.Click += handlers[i];
                Controls.Add(button);
            }
            return list;
        }

        /// <summary>
        /// Rebuilds both lists in the set's order and tags each row with its object, so Selected
        /// and OtherNames can get the object back.
        /// </summary>
        private void RefreshLists()
        {
            _schemesList.Items.Clear();
            foreach (MacroScheme scheme in MacroSet.Schemes)
            {
                _schemesList.Items.Add(new ListViewItem(new string[] { scheme.Name, scheme.Description }) { Tag = scheme });
            }

            _macrosList.Items.Clear();
            foreach (Macro macro in MacroSet.Macros)
            {
                // The second column shows GetSchemeValue for the active scheme name, which is why
                // a scheme change needs a redraw.
                _macrosList.Items.Add(new ListViewItem(new string[] { macro.Name, macro.GetSchemeValue(MacroSet.ActiveSchemeName) }) { Tag = macro });
            }
        }

        /// <summary>
        /// Marks the set edited, shows it again and tells MacroManager, whose MacrosChanged event
        /// refreshes the scheme choice and the macro names offered elsewhere.
        /// </summary>
        private void Changed()
        {
            ObjectEdited();
            RefreshLists();
            MacroManager.ProjectMacrosChanged();
        }

        /// <summary>
        /// The names in a list except that of the item being edited, for the unique name check.
        /// </summary>
        private static string[] OtherNames(ListView list, object except)
        {
            List<string> names = new List<string>();
            foreach (ListViewItem item in list.Items)
            {
                // Compares the tag by reference, so only the edited object's row is skipped. For
                // example, with rows Debug and Release, passing Release's object gives [Debug],
                // and passing null keeps both names.
                if (item.Tag != except) names.Add(item.Text);
            }
            return names.ToArray();
        }

        private static object Selected(ListView list)
        {
            // MultiSelect is off, so at most one row is selected. Without one, the user is warned
            // and null is returned, which each caller treats as a cancel.
            if (list.SelectedItems.Count == 0)
            {
                StdMessageBox.ShowWarning("Please select an entry first");
                return null;
            }
            return list.SelectedItems[0].Tag;
        }

        /// <summary>
        /// Shows the editor in a dialog. An added item counts once OK is pressed; an edited one
        /// only when the dialog reports a change.
        /// </summary>
        private bool ShowEditor(ProjectNodeEditor editor, object item, string title, bool adding)
        {
            // The dialog edits item directly, so changes to an existing item land in the set as
            // soon as it saves.
            editor.LoadObject(item);
            editor.CurrentProject = CurrentProject;
            UiMapperForm form = new UiMapperForm(editor, title);
            // When adding, OK counts even without edits. When editing, OK with no change returns
            // false, so Changed is skipped.
            return form.ShowDialog(this) == DialogResult.OK && (adding || form.ObjectEdited);
        }

        private void AddScheme_Click(object sender, EventArgs e)
        {
            MacroScheme scheme = MacroSet.GetNewScheme();
            if (ShowEditor(new MacroSchemeEditor(OtherNames(_schemesList, null)), scheme, "Add Macro Scheme", true))
            {
                // The new scheme joins Schemes only after the dialog returns true.
                MacroSet.Schemes.Add(scheme);
                Changed();
            }
        }

        private void EditScheme_Click(object sender, EventArgs e)
        {
            MacroScheme scheme = Selected(_schemesList) as MacroScheme;
            if (scheme == null) return;

            // Leaving the scheme's own row out of the names lets it keep its current name.
            if (ShowEditor(new MacroSchemeEditor(OtherNames(_schemesList, scheme)), scheme, "Edit Macro Scheme", false))
            {
                Changed();
            }
        }

        private void RemoveScheme_Click(object sender, EventArgs e)
        {
            MacroScheme scheme = Selected(_schemesList) as MacroScheme;
            if (scheme == null) return;

            // Removes the scheme at once, without asking for confirmation.
            MacroSet.Schemes.Remove(scheme);
            Changed();
        }

        private void AddMacro_Click(object sender, EventArgs e)
        {
            Macro macro = MacroSet.GetNewMacro();
            if (ShowEditor(new MacroEditor(MacroSet.Schemes, OtherNames(_macrosList, null)), macro, "Add Macro", true))
            {
                MacroSet.Macros.Add(macro);
                Changed();
            }
        }

        private void EditMacro_Click(object sender, EventArgs e)
        {
            Macro macro = Selected(_macrosList) as Macro;
            // The && stops before any dialog opens when nothing is selected.
            if (macro != null && ShowEditor(new MacroEditor(MacroSet.Schemes, OtherNames(_macrosList, macro)), macro, "Edit Macro", false))
            {
                Changed();
            }
        }

        private void RemoveMacro_Click(object sender, EventArgs e)
        {
            Macro macro = Selected(_macrosList) as Macro;
            if (macro == null) return;

            MacroSet.Macros.Remove(macro);
            Changed();
        }
    }
}
