using System.Windows.Forms;
using System.IO;

namespace ZaldaRo.Presentation
{
	/// <summary>
	/// Provides static helper methods for browse buttons.
	/// </summary>
	public class BrowseButtonHelper
	{
		/// <summary>
		/// Helper method to help with the used of browse buttons, achieves the following. 
		/// Uses FolderBrowserDial to look for a folder.
		/// </summary>
		/// <param name = "txtDir">The textbox on the calling UserControl the button to look for a folder for</param>
		/// <param name = "message">Message to display on the FolderBrowserDialog</param>
		/// <param name = "owner">The current window</param>
		public static void BrowseForDirectory(TextBox txtDir, string message, IWin32Window owner)
		{
			// Create a FolderBrowserDialog
			FolderBrowserDialog dirDialog = new FolderBrowserDialog();

			// Set the description shown in the dialog, and show the button to create a new folder
			dirDialog.Description = message;
			// The user may type a path that does not exist yet, so the dialog offers to create the
			// folder.
			dirDialog.ShowNewFolderButton = true;

			// Set the initial dir to what that was selected in the textbox
			dirDialog.SelectedPath = txtDir.Text;

			// Set the dir, if the OK button is hit
			if (dirDialog.ShowDialog(owner) == DialogResult.OK)
			{
				// Cancel leaves the text box as it was.
				txtDir.Text = dirDialog.SelectedPath;
			}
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
		public static void BrowseForInputFile(TextBox txtFile, string filters, string title, IWin32Window owner)
		{
			// Shares the dialog setup with the string overload; the text box is only written on a
			// non-null result.
			string chosenFile = BrowseForInputFile(txtFile.Text, filters, title, owner);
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
		public static string BrowseForInputFile(string initialFile, string filters, string title, IWin32Window owner)
		{
			// Create an OpenFileDialog
			OpenFileDialog ofd = new OpenFileDialog();
			// Only existing files can be picked, one at a time, and the typed name is kept without
			// adding an extension.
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

			try
			{
				// Path.GetDirectoryName throws on a path with invalid characters, so a bad value
				// typed in the text box is ignored and the dialog opens at its default folder.
				ofd.InitialDirectory = Path.GetDirectoryName(initialFile);
			}
			catch
			{ }

			try
			{
				// A separate try keeps a usable directory even when the file name part cannot be
				// taken; for an empty string the file name stays empty.
				ofd.FileName = Path.GetFileName(initialFile);
			}
			catch
			{ }

			// If the OK button is hit, return the chosen file
			if (ofd.ShowDialog(owner) == DialogResult.OK)
				return ofd.FileName;

			// Null means the user cancelled, so callers can tell it apart from a chosen path and
			// leave the text box unchanged.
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
		public static void BrowseForOutputFile(TextBox txtFile, string filters, string title, string defaultExt, IWin32Window owner)
		{
			// Create a SaveFileDialog
			SaveFileDialog sfd = new SaveFileDialog();
			// A save target may not exist yet, but its folder must; CreatePrompt asks before a new
			// file and OverwritePrompt before replacing one.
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

			// As for the open dialog, a text box value the Path methods reject leaves the defaults
			// in place instead of throwing.
			try
			{
				sfd.InitialDirectory = Path.GetDirectoryName(txtFile.Text);
			}
			catch
			{ }

			try
			{
				sfd.FileName = Path.GetFileName(txtFile.Text);
			}
			catch
			{ }
			

			// Set the text, if the OK button is hit
			if (sfd.ShowDialog(owner) == DialogResult.OK)
				txtFile.Text = sfd.FileName;
		} //BrowseForOutputFile
	} //BrowseButtonHelper
}
