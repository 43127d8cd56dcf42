/*
 * Edits a FileAssociation's extension, description, icon file and prog id through text boxes
 * mapped to object properties. Each field has a required condition, and the extension and prog id
 * are also checked against the lists passed to the constructor. Until the user types a prog id of
 * their own, each extension edit rewrites the prog id as the extension plus "Id", and two flags
 * tell user edits from these programmatic ones. On load, the editor checks whether the stored prog
 * id still follows that pattern.
 */
using System;
using System.Windows.Forms;
using ZaldaRo.Configuration;
using ZaldaRo.Presentation.Forms;

namespace ZaldaRo.Presentation
{
	public partial class FileAssociationEditor : ProjectNodeEditor
	{
		private string[] _existingExtensions;
		private string[] _existingProgIds;
		/// <summary>
		/// Once true, extension edits stop overwriting the prog id; it is recomputed on each object
		/// load.
		/// </summary>
		private bool _progIdChangedByUser;
		/// <summary>
		/// True only while _extensionTextBox_TextChanged assigns the prog id, so the TextChanged
		/// event that assignment raises is not taken as a user edit.
		/// </summary>
		private bool _updatingProgId;

        public FileAssociationEditor(string[] existingExtensions, string[] existingProgIds)
		{
			_existingExtensions= existingExtensions;
			_existingProgIds = existingProgIds;
			// InitialiseMaps reads both the lists and the designer-created text boxes, so they are
			// assigned before the mapper is initialised.
			InitializeComponent();
            InitialiseMapper();
			_descriptionTextBox.Focus();

			this.ObjectLoaded += new EventHandler(FileAssociationEditor_ObjectLoaded);
		}

        protected override string GetMapperName()
        {
            return "FileAssociationEditor";
        }

        public override string DisplayName
        {
            get { return GetMapperName(); }
        }

        /// <summary>
        /// Each map ties a property name to a text box; the extension and prog id maps each carry
        /// two conditions.
        /// </summary>
        protected override void InitialiseMaps(ObjectUiMapCollection maps)
        {

            ObjectUiMapConditionCollection extensionValidationConditions = new ObjectUiMapConditionCollection
            {
                new ObjectUiMapCondition_Required(),
                new ObjectUiMapCondition_Unique(_existingExtensions)
            };

            ObjectUiMapConditionCollection progIdValidationConditions = new ObjectUiMapConditionCollection
            {
                new ObjectUiMapCondition_Required(),
                new ObjectUiMapCondition_Unique(_existingProgIds)
            };

            maps.Add(new ObjectUiTextBoxMap("FileExtension", _extensionTextBox, extensionValidationConditions));
            maps.Add(new ObjectUiTextBoxMap("Description", _descriptionTextBox, new ObjectUiMapCondition_Required()));
            maps.Add(new ObjectUiTextBoxMap("IconFileName", _iconFileTextBox, new ObjectUiMapCondition_Required()));
            maps.Add(new ObjectUiTextBoxMap("ProgId", _progIdTextBox, progIdValidationConditions));
        }

        private void FileAssociationEditor_ObjectLoaded(object sender, EventArgs e)
		{
            FileAssociation fileAssociation = (FileAssociation)CurrentObject;

            //determine whether the prog id has been changed by the user, otherwise we keep
			//updating it to match what they entered as the extension
            _progIdChangedByUser = fileAssociation.ProgId != "" &&
                fileAssociation.ProgId != GenerateProgId(fileAssociation.FileExtension);
		}

		private void _extensionTextBox_TextChanged(object sender, EventArgs e)
		{
			if(!_progIdChangedByUser)
			{
				_updatingProgId = true;
				try
				{
					_progIdTextBox.Text = GenerateProgId(_extensionTextBox.Text);
				}
				finally
				{
					_updatingProgId = false;
				}
			}
		}

		private void _progIdTextBox_TextChanged(object sender, EventArgs e)
		{
			if(!_updatingProgId)
				_progIdChangedByUser = true;
		}

		/// <summary>
		/// For example "pdf" gives "pdfId", and an empty extension gives "Id".
		/// </summary>
		private string GenerateProgId(string extension)
		{
			//just the extensions + Id
			return extension + "Id";
		}

		private void BrowseForIconBtn_Click(object sender, EventArgs e)
		{
            // Fills the icon path text box from a picker that shows only .ico files.
            MacroBrowseButtonHelper.BrowseForInputFile(_iconFileTextBox, "Icon Files (*.ico)|*.ico", 
                "Select an icon file to use for the file association", this, CurrentProject);
		}
	}
}
