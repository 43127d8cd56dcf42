/*
 * Edits a Macro's name and default value through mapped text boxes, plus one text box per
 * MacroScheme passed in, holding the macro's value for that scheme. After load, it adds those rows
 * to a scrolling panel, each tagged with its scheme and filled from the matching MacroValue, then
 * resizes itself to fit. Typing in any row reports an edit. On save, each row's text is written to
 * the value whose SchemeName equals the scheme's name, and a new value is created and added where
 * none matches.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZaldaRo.Configuration;
using ZaldaRo.Presentation.Forms;

namespace ZaldaRo.Presentation
{
    public partial class MacroEditor : ProjectNodeEditor
    {
        private string[] _existingNames;
        /// <summary>
        /// Kept in scheme order so OnObjectSaved can walk the rows without searching the panel.
        /// </summary>
        private List<TextBox> _macroValueEditors = new List<TextBox>();
        private IList<MacroScheme> _schemes;

        public MacroEditor(IList<MacroScheme> schemes, string[] existingNames)
        {
            _schemes = schemes;
            _existingNames = existingNames;
            this.InitializeComponent();
            this.InitialiseMapper();
        }

        protected override string GetMapperName()
        {
            return "MacroEditor";
        }

        public override string DisplayName
        {
            get { return GetMapperName(); }
        }

        /// <summary>
        /// The name is required and must not be in the supplied list; the default value has no
        /// conditions.
        /// </summary>
        protected override void InitialiseMaps(ObjectUiMapCollection maps)
        {
            ObjectUiMapConditionCollection nameValidationConditions = new ObjectUiMapConditionCollection
            {
                new ObjectUiMapCondition_Required(),
                new ObjectUiMapCondition_Unique(_existingNames)
            };
            maps.Add(new ObjectUiTextBoxMap("Name", _nameTextBox, nameValidationConditions));
            maps.Add(new ObjectUiTextBoxMap("DefaultValue", _defaultValueTextBox));
        }

        protected override void OnObjectLoaded()
        {
            base.OnObjectLoaded();

            // Counts rows both for vertical placement and to detect an empty scheme list.
            int row = 0;
            foreach (MacroScheme scheme in _schemes)
            {
                MacroValue macroValue = GetMacroValue(scheme);

                TextBox valueEditor = new TextBox();
                valueEditor.Width = _nameTextBox.Width;
                valueEditor.Left = _nameTextBox.Left;
                valueEditor.Tag = scheme;
                valueEditor.Text = macroValue == null ? "" : macroValue.Value;
                // Rows sit 4 px apart; with a 20 px box height the tops are 0, 24, 48 and so on.
                valueEditor.Top = row * (4 + valueEditor.Height);
                valueEditor.TextChanged += new EventHandler(macroValueEditor_TextChanged);
                valueEditor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

                _macroValuesPanel.Controls.Add(valueEditor);
                _macroValueEditors.Add(valueEditor);

                Label label = new Label();
                label.AutoSize = true;
                label.Left = _nameLabel.Left;
                label.Text = scheme.Name;
                // Drops the label 2 px so its text lines up with the text inside the box beside
                // it.
                int adjust = 2;
                label.Top = valueEditor.Top + adjust;

                _macroValuesPanel.Controls.Add(label);

                row++;
            }

            // With no schemes the panel is empty, so the control shrinks to 8 px below the default
            // value box.
            if (row == 0)
            {
                //adjust height to get rid of scroll bars
                this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, _defaultValueTextBox.Bottom + 8);
            }
            else
            {
                //adjust outer height to desired and leave panel to resize
                int bottom = Math.Min(_macroValuesPanel.Controls[_macroValuesPanel.Controls.Count - 1].Bottom + 8, _macroValuesPanel.Height);
                this.Height = _macroValuesPanel.Top + bottom;
            }
        }

        private void macroValueEditor_TextChanged(object sender, EventArgs e)
        {
            // Scheme boxes are not mapped, so their edits are reported here directly.
            this.ObjectEdited();
        }

        protected override void OnObjectSaved()
        {
            base.OnObjectSaved();

            Macro macro = CurrentObject as Macro;
            foreach (TextBox textBox in _macroValueEditors)
            {
                MacroScheme scheme = textBox.Tag as MacroScheme;
                MacroValue value = GetMacroValue(scheme);
                if (value == null)
                {
                    // SchemeName is set so later GetMacroValue calls find this value rather than
                    // adding another.
                    value = macro.GetNewValue();
                    value.SchemeName = scheme.Name;
                    macro.Values.Add(value);
                }
                value.Value = textBox.Text;
            }
        }

        /// <summary>
        /// Returns the first value whose SchemeName equals the scheme's name, or null when there is
        /// none.
        /// </summary>
        private MacroValue GetMacroValue(MacroScheme scheme)
        {
            Macro macro = CurrentObject as Macro;
            foreach (MacroValue value in macro.Values)
            {
                if (value.SchemeName == scheme.Name)
                    return value;
            }
            return null;
        }
    }
}
