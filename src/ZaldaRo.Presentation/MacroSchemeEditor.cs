/*
 * Edits a macro scheme's name and description through mapped text boxes. The name is required and
 * must not appear in the names passed in, and the description has no conditions. The mapper name
 * and display name are both "MacroSchemeEditor".
 */
using ZaldaRo.Presentation.Forms;

namespace ZaldaRo.Presentation
{
	public partial class MacroSchemeEditor : ProjectNodeEditor
	{
		private string[] _existingNames;

        public MacroSchemeEditor(string[] existingNames)
		{
			// Stored before InitialiseMapper runs, because InitialiseMaps builds the uniqueness
			// condition from it.
			_existingNames = existingNames;
			InitializeComponent();
            InitialiseMapper();
			_descriptionTextBox.Focus();
		}


        protected override string GetMapperName()
        {
            return "MacroSchemeEditor";
        }

        public override string DisplayName
        {
            get { return GetMapperName(); }
        }

        protected override void InitialiseMaps(ObjectUiMapCollection maps)
        {
            ObjectUiMapConditionCollection nameValidationConditions = new ObjectUiMapConditionCollection
            {
                new ObjectUiMapCondition_Required(),
                new ObjectUiMapCondition_Unique(_existingNames)
            };
            maps.Add(new ObjectUiTextBoxMap("Name", _nameTextBox, nameValidationConditions));
            maps.Add(new ObjectUiTextBoxMap("Description", _descriptionTextBox));
        }
    }
}
