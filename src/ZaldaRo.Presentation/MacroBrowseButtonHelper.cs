using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;

using ZaldaRo.Configuration;
using ZaldaRo.ManifestBuilder;

namespace ZaldaRo.Presentation
{
	/// <summary>
	/// Provides static helper methods for browse buttons, with Macro expanion.
	/// </summary>
	public class MacroBrowseButtonHelper
	{
		/// <summary>
		/// Handles the Expansion of macros in the path used by the browse screens
		/// </summary>
		/// <param name = "path">The path to have macros expanded</param>
		/// <param name = "project">The current project</param>
		/// <param name = "macrosReplaced">List containing paths where macros have been replaced</param>
		private static string PrepareForBrowse(string path, Project project, List<string> macrosReplaced)
		{
			// Get the macro Dictionary
			return MacroManager.ReplaceAllMacros(path, project,
				ProjectResolver.ResolveProjectData(project, null), macrosReplaced);
		} //PrepareForBrowse

		/// <summary>
		/// Handles inserting any macros that were part of the path originally.
		/// </summary>
		/// <param name = "path">The path to have macros inserted</param>
		/// <param name = "project">The current project</param>
		/// <param name = "macrosToInsert">List containing the paths where macros have been replaced</param>
		private static string PrepareForControl(string path, Project project, List<string> macrosToInsert)
		{
			// Get the macro Dictionary
			return MacroManager.InsertMacros(path, project,
				ProjectResolver.ResolveProjectData(project, null), macrosToInsert);
		} //PrepareForControl

		/// <summary>
		/// Helper method to help with the used of browse buttons, achieves the following. 
		/// Uses FolderBrowserDial to look for a folder.
		/// </summary>
		/// <param name = "txtDir">The textbox on the calling UserControl the button to look for a folder for</param>
		/// <param name = "message">Message to display on the FolderBrowserDialog</param>
		/// <param name = "owner">The current window</param>
		/// <param name = "project">Current project containing macros to resolve</param>
		public static void BrowseForDirectory(TextBox txtDir, string message, IWin32Window owner,
			Project project)
		{
			// Create a FolderBrowserDialog
			FolderBrowserDialog dirDialog = new FolderBrowserDialog();

			// Set the description shown in the dialog, and show the button to create a new folder
			dirDialog.Description = message;
			dirDialog.ShowNewFolderButton = true;

			// Set the initial dir to what that was selected in the textbox
			List<string> macrosReplaced = new List<string>();
			// Macros are expanded first because the dialog needs a real path; macrosReplaced
			// records what was expanded so the same macros can be put back after the choice.
			dirDialog.SelectedPath = PrepareForBrowse(txtDir.Text, project, macrosReplaced);

			// Set the dir, if the OK button is hit
			using (dirDialog)
				if (dirDialog.ShowDialog(owner) == DialogResult.OK)
					txtDir.Text = PrepareForControl(dirDialog.SelectedPath, project, macrosReplaced);
		} //BrowseForDirectory

		/// <summary>
		/// Helper method to help with the used of browse buttons, achieves the following.
		/// Sets up a OpenFileDialog for picking an existing file.
		/// Sets the value in the calling TextBox to the chosen file
		/// </summary>
		/// <param name = "txtFile">The textbox on the calling UserControl to update whatever is chosen</param>
		/// <param name = "filters">Filters on the type of file to look for</param>
		/// <param name = "title">Title to show on the Window</param>
		/// <param name = "owner">The current window</param>
		/// <param name = "project">Current project containing macros to resolve</param>
		public static void BrowseForInputFile(TextBox txtFile, string filters, string title, IWin32Window owner,
			Project project)
		{
			// Macro restoration already happened in the string overload, so the returned value is
			// written as is.
			string chosenFile = BrowseForInputFile(txtFile.Text, filters, title, owner, project);
			if (chosenFile != null)
				txtFile.Text = chosenFile;
		} //BrowseForInputFile

		/// <summary>
		/// Helper method to help with the used of browse buttons, achieves the following.
		/// Sets up a OpenFileDialog for picking an existing file.
		/// </summary>
		/// <param name = "initialFile">The initialFile to look for</param>
		/// <param name = "filters">Filters on the type of file to look for</param>
		/// <param name = "title">Title to show on the Window</param>
		/// <param name = "owner">The current window</param>
		/// <param name = "project">Current project containing macros to resolve</param>
		public static string BrowseForInputFile(string initialFile, string filters, string title, IWin32Window owner,
			Project project)
		{
			// Create an OpenFileDialog
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.AddExtension = false;
			ofd.CheckFileExists = true;
			ofd.CheckPathExists = true;
			ofd.Filter = filters;
			ofd.Multiselect = false;
			ofd.ReadOnlyChecked = false;
			ofd.RestoreDirectory = false;
			ofd.ShowHelp = true;
			ofd.ShowReadOnly = false;
			ofd.SupportMultiDottedExtensions = true;
			ofd.Title = title;
			ofd.ValidateNames = true;

			// A new list per call keeps one browse from restoring macros recorded by another.
			List<string> macrosReplaced = new List<string>();
			// The expanded path is used both to start the dialog and, through macrosReplaced, to
			// restore macros in the result, so this must run before the Path calls below.
			initialFile = PrepareForBrowse(initialFile, project, macrosReplaced);

			// Path methods can throw on an expanded value with invalid characters; the dialog then
			// opens with its defaults.
			try
			{
				ofd.InitialDirectory = Path.GetDirectoryName(initialFile);
			}
			catch
			{ }

			try
			{
				ofd.FileName = Path.GetFileName(initialFile);
			}
			catch
			{ }

			// If the OK button is hit, return the chosen file
			using (ofd)
				if (ofd.ShowDialog(owner) == DialogResult.OK)
					return PrepareForControl(ofd.FileName, project, macrosReplaced);

			// Null on cancel, so the TextBox overload leaves the text unchanged and the macro form
			// in it is kept.
			return null;
		} //BrowseForInputFile

		/// <summary>
		/// Helper method to help with the used of browse buttons, achieves the following.
		/// Sets up a SaveFileDialog for picking the save location of a file.
		/// Sets the value in the calling textbox to the chosen location
		/// </summary>
		/// <param name = "txtFile">The textbox on the calling UserControl to update whatever is chosen</param>
		/// <param name = "filters">Filters on the type of file to look for</param>
		/// <param name = "title">Title to show on the Window</param>
		/// <param name = "defaultExt">The defaul file extension</param>
		/// <param name = "owner">The current window</param>
		/// <param name = "project">Current project containing macros to resolve</param>
		public static void BrowseForOutputFile(TextBox txtFile, string filters, string title, string defaultExt, IWin32Window owner,
			Project project)
		{
			// Create a SaveFileDialog
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.AddExtension = true;
			sfd.CheckFileExists = false;
			sfd.CheckPathExists = true;
			sfd.CreatePrompt = true;
			sfd.DefaultExt = defaultExt;
			sfd.Filter = filters;
			sfd.OverwritePrompt = true;
			sfd.RestoreDirectory = false;
			sfd.ShowHelp = true;
			sfd.SupportMultiDottedExtensions = true;
			sfd.Title = title;
			sfd.ValidateNames = true;

			// The list must be filled by PrepareForBrowse before it is handed to
			// PrepareForControl, so it is created before the dialog is shown.
			List<string> macrosReplaced = new List<string>();
			// Expands macros in the text box value before splitting it into folder and file name;
			// the list passed here is the one used by PrepareForControl when OK is hit.
			string initialFile = PrepareForBrowse(txtFile.Text, project, macrosReplaced);

			try
			{
				sfd.InitialDirectory = Path.GetDirectoryName(initialFile);
			}
			catch
			{ }

			try
			{
				sfd.FileName = Path.GetFileName(initialFile);
			}
			catch
			{ }
			

			// Set the text, if the OK button is hit
			using (sfd)
				if (sfd.ShowDialog(owner) == DialogResult.OK)
					txtFile.Text = PrepareForControl(sfd.FileName, project, macrosReplaced);
		} //BrowseForOutputFile
	} //MacroBrowseButtonHelper
}
