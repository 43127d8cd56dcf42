/*
 * Runs the main window of the project editor: a menu, toolbar and status bar around a
 * ProjectEditor control that edits one Project at a time. New, open, save, close and exit all go
 * through CloseProject and SaveProject. _isProjectDirty tracks unsaved edits, and UpdateUiStatus
 * redraws the title, status text and menu enablement after each change. A loaded project passes
 * through ShowProject, which hands it to the editor control, to MacroManager and to the static
 * Project.CurrentProject. Build and Validate save first, run a ProjectBuilder into a
 * ValidationErrorCollection and report through ProcessErrors, bracketed by BeginTask and EndTask.
 * Static events from HelpManager, Preferences and MacroManager keep the help check mark and the
 * macro scheme combo in step.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using ZaldaRo.Configuration;
using ZaldaRo.Core;
using ZaldaRo.ManifestBuilder;
using ZaldaRo.Presentation;
using ZaldaRo.Presentation.Controls;
using ZaldaRo.Presentation.Forms;

namespace ZaldaRo.ProjectEditor
{
	public class FrmMain : Form
	{
		/// <summary>
		/// Count passed to RecentFileList together with the recent-projects file; the Recent
		/// Projects submenu is built from that list.
		/// </summary>
		private const int MAX_RECENT_FILE = 4;

		private System.ComponentModel.IContainer components;
		private MenuStrip mnuMain;
		private ToolStrip tsMain;
		private ToolStripMenuItem fileMainMenu;
		private ToolStripMenuItem newMainMenuItem;
		private ToolStripMenuItem openMainMenuItem;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem saveMainMenuItem;
		private ToolStripMenuItem saveAsMainMenuItem;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem recentProjectsMainMenuItem;
		private ToolStripSeparator toolStripMenuItem3;
		private ToolStripMenuItem exitMainMenuItem;
		private ToolStripMenuItem projectMainMenu;
		private ToolStripMenuItem buildMainMenuItem;
		private ToolStripMenuItem validateMainMenuItem;
		private ToolStripMenuItem helpMainMenu;
		private ToolStripMenuItem aboutMainMenuItem;
		private ZaldaRo.Presentation.ProjectEditor peMain;
		private ToolStripButton tbBtnOpen;
		private ToolStripButton tbBtnSave;
		private ToolStripButton tbBtnNew;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton tbBtnValidate;
		private ToolStripButton tbBtnBuild;
		private ToolStripMenuItem preferencesMainMenuItem;
		private ToolStripSeparator toolStripMenuItem4;
		private StatusStrip sbMain;
		private ToolStripStatusLabel sbField;
		private ToolStripSeparator toolStripMenuItem6;
		private ToolStripMenuItem propertiesMainMenuItem;
		private ToolStripMenuItem activateNowMenuItem;
		private ToolStripSeparator toolStripMenuItem5;
		private ToolStripMenuItem supportSiteMenuItem;
		private ToolStripMenuItem buyActivationCodeMenuItem;
		private ToolStripSeparator toolStripMenuItem8;
		private ToolStripMenuItem showContextHelpMenuItem;
		private ToolStripMenuItem onlineHelpMenuItem;
		private ToolStripMenuItem onlineQuickStartMenuItem;
		private ToolStripComboBox _activeMacroSchemeCombo;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripLabel _activeMacroSchemeLabel;
		private ToolStripMenuItem onlineCommandLineGuideMenuItem;
		private ToolStripMenuItem openOutputDirMainMenuItem;
		private ToolStripMenuItem openDepPageMainMenuItem;
		private ToolStripSeparator toolStripMenuItem7;

		private RecentFileListMenuItemManager _fileListMan;
		/// <summary>
		/// Set only by the filename constructor and read once in FrmMain_Load, where it takes
		/// precedence over the start-up preference.
		/// </summary>
		private string _launchedProjectFile;
		private RecentFileList _fileList;
		/// <summary>
		/// Stays null until the first ShowProject, so handlers that can run before that check it.
		/// </summary>
		private Project _currentProject;
		/// <summary>
		/// Set by editor changes, a macro scheme choice and property edits. Cleared by a successful
		/// save, by ShowProject and by answering No to the save prompt.
		/// </summary>
		private bool _isProjectDirty = false;
		/// <summary>
		/// Filled by Quamevan.CheckLicence at load and may be changed by ActivateNow. It enables
		/// the activation menu items and adds the title suffix.
		/// </summary>
		private bool _evaluationMode = false;

		/// <summary>
		/// Chains to the parameterless constructor, so all controls and event wiring exist before
		/// the filename is stored.
		/// </summary>
		public FrmMain(String filename)
			: this()
		{
			this._launchedProjectFile = filename;
		}

		public FrmMain()
		{
			// Must run first: InitialiseImages, InitialiseRecentFiles and the handlers below all
			// use controls it creates.
			InitializeComponent();
			this.InitialiseImages();
			this.InitialiseRecentFiles();
			this.aboutMainMenuItem.Text = String.Format("About {0}...", Constants.APP_NAME);
			this.peMain.ObjectChanged += new EventHandler(this.peMain_ObjectChanged);
			// These are static events, so changes raised anywhere in the application reach this
			// form.
			HelpManager.HelpRequested += new HelpManager.HelpRequestedEventHandler(this.HelpManager_HelpRequested);
			Preferences.ValuesChanged += new EventHandler(this.Preferences_ValuesChanged);
			MacroManager.MacrosChanged += new EventHandler(this.MacroManager_MacrosChanged);
			this.RefreshMenuChecks();

			// Overrides the Maximized state set by the designer; FrmMain_Resize writes the state
			// back to the same preference.
			if (Preferences.Values.StartMaximised)
			{
				this.WindowState = FormWindowState.Maximized;
			}
			else
			{
				this.WindowState = FormWindowState.Normal;
			}
		}

		private void MacroManager_MacrosChanged(object sender, EventArgs e)
		{
			// Rebuilds the list from scratch on every macro change, so names from a previous
			// project never remain.
			this._activeMacroSchemeCombo.Items.Clear();

			if (MacroManager.CurrentProjectMacroSchemes.Count > 0)
			{
				foreach (MacroScheme macroScheme in MacroManager.CurrentProjectMacroSchemes)
				{
					this._activeMacroSchemeCombo.Items.Add(macroScheme.Name);
				}
				this._activeMacroSchemeCombo.SelectedItem = MacroManager.ActiveProjectMacroScheme;
				this._activeMacroSchemeCombo.Enabled = true;
				this._activeMacroSchemeLabel.Enabled = true;
			}
			else
			{
				// The placeholder is no scheme name. The combo is disabled, and the selection
				// handler's count check keeps the placeholder from being written into the project.
				this._activeMacroSchemeCombo.Items.Add("< NO SCHEMES >");
				this._activeMacroSchemeCombo.SelectedIndex = 0;
				this._activeMacroSchemeCombo.Enabled = false;
				this._activeMacroSchemeLabel.Enabled = false;
			}
		}

		/// <summary>
		/// Does nothing without a project or schemes (the placeholder entry is no scheme).
		/// Otherwise, choosing a scheme counts as an unsaved edit and refreshes the resolved file
		/// list and the macro editor.
		/// </summary>
		private void _activeMacroScheme_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this._currentProject != null && MacroManager.CurrentProjectMacroSchemes.Count > 0)
			{
				this._currentProject.MacroSet.ActiveSchemeName = this._activeMacroSchemeCombo.SelectedItem as string;
				this._isProjectDirty = true;
				this.UpdateUiStatus();

				// Runs after ActiveSchemeName is assigned, so the refresh sees the newly chosen
				// scheme.
				peMain.FileEditor.RefreshResolvedFileList();
				peMain.MacroSetEditor.ActiveMacroSchemeChanged();
			}
		}

		private void Preferences_ValuesChanged(object sender, EventArgs e)
		{
			// The check mark is not set where the preference is toggled; it follows ShowHelpPanel
			// here whenever Preferences raises ValuesChanged.
			this.RefreshMenuChecks();
		}

		private void RefreshMenuChecks()
		{
			this.showContextHelpMenuItem.Checked = Preferences.Values.ShowHelpPanel;
		}


		private void HelpManager_HelpRequested(object sender, HelpRequestedEventArgs e)
		{
			// F1 in FrmMain_KeyDown hands peMain's current help context to
			// HelpManager.RequestHelp; this handler passes a requested context on to
			// WebSiteHelper.ContextHelp.
			WebSiteHelper.ContextHelp(e.HelpContext);
		}

		private void peMain_ObjectChanged(object sender, EventArgs e)
		{
			// Any change reported by the editor control marks the project dirty and adds the
			// asterisk to the title.
			this._isProjectDirty = true;
			this.UpdateUiStatus();
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling the save prompt, or a failed save, cancels the close. Only a close that
			// goes ahead writes the recent list and calls base.OnClosing.
			if (!this.CloseProject()) e.Cancel = true;
			else
			{
				this.SaveRecentFiles();
				base.OnClosing(e);
			}
		}

		private void InitialiseRecentFiles()
		{
			// Loads the list from its special file. The menu manager then fills
			// recentProjectsMainMenuItem and reports clicks through FileClicked.
			this._fileList = new RecentFileList(FileManager.GetSpecialFilename(SpecialFiles.RecentProjects), MAX_RECENT_FILE);
			this._fileListMan = new RecentFileListMenuItemManager(this._fileList, this.recentProjectsMainMenuItem);
			this._fileListMan.FileClicked += new FileClickedHandler(this._fileListMan_FileClicked);
		}

		private void _fileListMan_FileClicked(object sender, FileClickedHandlerEventArgs args)
		{
			this.OpenProject(args.Filename);
		}

		private void SaveRecentFiles()
		{
			try
			{
				// Any exception is swallowed, so failing to write the list does not stop the form
				// from closing.
				this._fileList.Save();
			}
			catch { }
		}

		private void InitialiseImages()
		{
			// Must run before Icons.Images or Icons.GetImage is used. Toolbar buttons take indices
			// into the shared ImageList, while menu items get individual images.
			Icons.Initialise();
			this.tsMain.ImageList = Icons.Images;

			// toolbar icons
			this.tbBtnBuild.ImageIndex = Icons.BUILD_PROJECT;
			this.tbBtnNew.ImageIndex = Icons.NEW_PROJECT;
			this.tbBtnOpen.ImageIndex = Icons.OPEN_PROJECT;
			this.tbBtnSave.ImageIndex = Icons.SAVE_PROJECT;
			this.tbBtnValidate.ImageIndex = Icons.VALIDATE_PROJECT;

			// menu icons
			this.newMainMenuItem.Image = Icons.GetImage(Icons.NEW_PROJECT);
			this.openMainMenuItem.Image = Icons.GetImage(Icons.OPEN_PROJECT);
			this.saveMainMenuItem.Image = Icons.GetImage(Icons.SAVE_PROJECT);
			this.exitMainMenuItem.Image = Icons.GetImage(Icons.EXIT);
			this.validateMainMenuItem.Image = Icons.GetImage(Icons.VALIDATE_PROJECT);
			this.buildMainMenuItem.Image = Icons.GetImage(Icons.BUILD_PROJECT);
		}

		private void FrmMain_Load(object sender, System.EventArgs e)
		{
			// Sets a fixed 800 by 600 size on each load, ahead of the licence check and any
			// project loading.
			this.Height = 600;
			this.Width = 800;

			this.peMain.Select();

			try
			{
				// When CheckLicence returns false, the process ends with exit code 0 before any
				// project is opened. If it throws, FrmDebugException is shown without blocking,
				// and start-up continues.
				if (!Quamevan.CheckLicence(out this._evaluationMode))
				{
					System.Environment.Exit(0);
				}
			}
			catch (Exception ex)
			{
				(new FrmDebugException(ex)).Show(this);
			}

			if (this._launchedProjectFile != null)
			{
				// A launched file beats the StartUpAction preference. Example: "C:\p\App.cmpuo"
				// becomes "C:\p\App.cmproj". The extension match is case-sensitive, so "App.CMPUO"
				// is opened unchanged.
				string launchedProjectFile = this._launchedProjectFile;
				// if opening a cmpuo then open the cmproj with the same name
				if (Path.GetExtension(this._launchedProjectFile) == ".cmpuo")
				{
					String path = Path.GetDirectoryName(this._launchedProjectFile);
					String filename = Path.GetFileNameWithoutExtension(this._launchedProjectFile);
					launchedProjectFile = Path.Combine(path, filename + ".cmproj");
				}
				this.OpenProject(launchedProjectFile);
			}
			else if (Preferences.Values.StartUpAction == StartUpAction.NewProject)
			{
				this.NewProject();
			}
			else if (Preferences.Values.StartUpAction == StartUpAction.LastProject)
			{
				// Opens the first entry of the recent list and falls back to a new project when
				// the list is empty. Any other StartUpAction leaves no project loaded.
				if (this._fileList.Filenames.Length > 0)
				{
					this.OpenProject(this._fileList.Filenames[0]);
				}
				else
				{
					this.NewProject();
				}
			}
		}

		private void newMainMenuItem_Click(object sender, System.EventArgs e)
		{
			this.NewProject();
		}

		private void openMainMenuItem_Click(object sender, System.EventArgs e)
		{
			this.OpenProject();
		}

		private void saveMainMenuItem_Click(object sender, System.EventArgs e)
		{
			this.SaveProject();
		}

		private void saveAsMainMenuItem_Click(object sender, System.EventArgs e)
		{
			this.SaveProjectAs();
		}

		private void exitMainMenuItem_Click(object sender, System.EventArgs e)
		{
			this.Exit();
		}

		private void buildMainMenuItem_Click(object sender, System.EventArgs e)
		{
			this.BuildProject();
		}

		private void validateMainMenuItem_Click(object sender, System.EventArgs e)
		{
			this.ValidateProject();
		}

		private void aboutMainMenuItem_Click(object sender, System.EventArgs e)
		{
			this.ShowAbout();
		}

		private void tbBtnOpen_Click(object sender, System.EventArgs e)
		{
			this.OpenProject();
		}

		private void tbBtnSave_Click(object sender, System.EventArgs e)
		{
			this.SaveProject();
		}

		private void tbBtnNew_Click(object sender, System.EventArgs e)
		{
			this.NewProject();
		}

		private void tbBtnValidate_Click(object sender, System.EventArgs e)
		{
			this.ValidateProject();
		}

		private void tbBtnBuild_Click(object sender, System.EventArgs e)
		{
			this.BuildProject();
		}

		private void openOutputDirMainMenuItem_Click(object sender, EventArgs e)
		{
			this.OpenOutputDirectory();
		}

		private void openDepPageMainMenuItem_Click(object sender, EventArgs e)
		{
			this.OpenDeploymentPage();
		}


		private void InitialiseFileDialog(FileDialog dlg)
		{
			dlg.AddExtension = true;
			dlg.CheckPathExists = true;
			dlg.DefaultExt = ".cmproj";
			// Gives the filter "ZaldaRo Projects (*.cmproj)|*.cmproj". Open and Save As share this
			// setup.
			dlg.Filter = String.Format("ZaldaRo Projects (*{0})|*{0}", ".cmproj");
			dlg.RestoreDirectory = false;
			dlg.ShowHelp = true;
			dlg.SupportMultiDottedExtensions = true;
			dlg.ValidateNames = true;
		}

		/// <summary>
		/// Returns whether the caller may drop the current project. A project with a filename is
		/// touched in the recent list even when nothing needed saving. After a Yes it is touched a
		/// second time, because DoSaveProject also touches it.
		/// </summary>
		private bool CloseProject()
		{
			bool saved = this.DoCloseProject();

			if (saved && this._currentProject != null && !String.IsNullOrEmpty(this._currentProject.Filename))
			{
				this._fileList.TouchFile(this._currentProject.Filename);
			}

			return saved;
		}

		private bool DoCloseProject()
		{
			// A clean project closes without a prompt.
			if (!this._isProjectDirty) return true;

			DialogResult dlgRes = MessageBox.Show(this, "You have unsaved changes, would you like to save them?", "ZaldaRo - Project Editor", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

			switch (dlgRes)
			{
				case DialogResult.Yes:
					// The result is SaveProject's, so a cancelled Save As dialog or a failed write
					// keeps the project open.
					return this.SaveProject();

				case DialogResult.Cancel:
					break;

				case DialogResult.No:
					// The edits are given up, so a close that follows does not ask again.
					this._isProjectDirty = false;
					return true;
			}

			// Reached on Cancel, or when the box is dismissed without Yes or No.
			return false;
		}

		private void NewProject()
		{
			// A new project replaces the current one only if closing it was allowed.
			if (this.CloseProject())
			{
				this.ShowProject(CreateNewProject());
			}
		}

		private void OpenProject()
		{
			using OpenFileDialog dlg = new OpenFileDialog();
			this.InitialiseFileDialog(dlg);
			// Only an existing single file can be picked. The actual loading, including the close
			// prompt, happens in OpenProject(string).
			dlg.CheckFileExists = true;
			dlg.Multiselect = false;
			dlg.ShowReadOnly = false;
			dlg.Title = "Select Project To Open";

			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				this.OpenProject(dlg.FileName);
			}
		}

		private void OpenProject(String filename)
		{
			// A missing file leaves the current project untouched. A fresh project is shown only
			// when none is loaded, so a project always exists afterwards.
			if (!File.Exists(filename))
			{
				StdMessageBox.ShowError(String.Format("The project file {0} could not be found. Please check the path.", filename));
				if (this._currentProject == null) this.ShowProject(CreateNewProject());
			}
			else
			{
				// The close prompt comes before the load, so a load that throws has already
				// dropped the old project. It is then replaced by a new one after the error is
				// reported.
				if (this.CloseProject())
				{
					try
					{
						this.ShowProject(new Project(filename));
					}
					catch (Exception e)
					{
						this.HandleException(e, "There was an error loading the project. Please ensure you are loading a valid project. If the problem persists, please contact Bluefin Labs.");
						this.ShowProject(CreateNewProject());
					}
				}
			}
		}

		private bool SaveProject()
		{
			// A new project has no filename yet, so Save goes through Save As. The false result
			// from a cancelled dialog lets callers abort.
			if (String.IsNullOrEmpty(this._currentProject.Filename))
			{
				return this.SaveProjectAs();
			}
			else
			{
				return DoSaveProject(this._currentProject.Filename);
			}
		}

		private bool SaveProjectAs()
		{
			using SaveFileDialog dlg = new SaveFileDialog();
			this.InitialiseFileDialog(dlg);
			dlg.Title = "Select Save Location";
			dlg.CreatePrompt = false;
			dlg.OverwritePrompt = true;

			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				string filename = dlg.FileName;
				// The suffix check is case-sensitive: "App.CMPROJ" is saved as
				// "App.CMPROJ.cmproj", while "App" becomes "App.cmproj".
				if (!filename.EndsWith(".cmproj")) filename += ".cmproj";
				return this.DoSaveProject(filename);
			}
			else return false;
		}

		private bool CheckEvaluation()
		{
			if (this._evaluationMode)
			{
				this._evaluationMode = !FrmLicenseCheck.ShowRestrictions();
			}
			return !this._evaluationMode;
		}

		private bool DoSaveProject(string filename)
		{
			try
			{
				// The editor control's SaveProject runs before Project.Save writes the file.
				this.peMain.SaveProject();
				this._currentProject.Save(filename);
				this._fileList.TouchFile(filename);
				// Reached only when writing and touching succeeded. On failure the flag stays set
				// and the title keeps its asterisk.
				this._isProjectDirty = false;
				return true;
			}
			catch (Exception e)
			{
				this.HandleException(e, "There was an error saving the project. Please ensure you are saving to a valid filename and have enough available disk space. If the problem persists, please contact Bluefin Labs.");
				return false;
			}
			finally
			{
				// Runs on success and failure alike, so the title reflects the new filename or the
				// still-dirty state.
				this.UpdateUiStatus();
			}
		}

		private void ShowProject(Project project)
		{
			// Clearing the dirty flag last means any ObjectChanged raised while loading does not
			// leave the new project marked as edited.
			this.peMain.LoadProject(project);
			MacroManager.RegisterProjectMacros(project);
			// Also published through the static Project.CurrentProject for code that reads it from
			// there.
			Project.CurrentProject = project;
			this._currentProject = project;
			this._isProjectDirty = false;
			this.UpdateUiStatus();
		}

		private void Exit()
		{
			// Application.Exit is reached only if closing was allowed.
			if (this.CloseProject()) Application.Exit();
		}

		private void BuildProject()
		{
			// EndTask in finally restores the cursor. If the save is cancelled, the early return
			// leaves the status bar on "Build failed".
			this.BeginTask("Building");
			String endMessage = "Build failed";

			try
			{
				if (!this.SaveProject()) return;

				// Use a project builder to perform the deployment...
				ProjectBuilder builder =
					new ProjectBuilder(
						this._currentProject,
						Preferences.Values.OverwriteManifests,
						Preferences.Values.CreateMissingDirectories,
						Preferences.Values.ShowPublishPage,
						Preferences.Values.ShowOutputDirectory);
				ValidationErrorCollection errors = new ValidationErrorCollection();
				bool projectEdited = false;
				// Build fills the collection and reports through projectEdited whether it changed
				// the project itself.
				builder.Build(errors, out projectEdited);
				BuildResult buildResult = this.ProcessErrors("Build", errors, ref endMessage);
				// FailWithWarnings and Fail stop here, so neither the project nor the user options
				// are saved.
				if (buildResult != BuildResult.Success && buildResult != BuildResult.SuccessWithWarnings) return;

				// Save any resolved changes...
				if (projectEdited)
				{
					this._currentProject.Save();
					// A full save then a reload through ShowProject, so the editor and macros show
					// the builder's changes and the dirty flag is cleared.
					this.ShowProject(this._currentProject);
				}
				else
				{
					// Just save the user options
					this._currentProject.SaveUserOptions();
					// UpdateUiStatus re-reads UserOptions, so the Open Last Output Folder and Open
					// Last Deployment Page items follow the stored paths.
					this.UpdateUiStatus();
				}
			}
			catch (Exception e)
			{
				this.HandleException(e, "There were unexpected errors during the build process. If this problem persists, please contact Bluefin Labs.");
			}
			finally
			{
				this.EndTask(endMessage);
			}
		}

		private void ValidateProject()
		{
			this.BeginTask("Validating");
			String endMessage = "Validation failed";

			try
			{
				if (!this.SaveProject()) return;

				// Same builder as a deploy, but the last two flags are false. The result matters
				// only for the status text that ProcessErrors sets.
				ProjectBuilder builder = new ProjectBuilder(this._currentProject, Preferences.Values.OverwriteManifests, Preferences.Values.CreateMissingDirectories, false, false);
				ValidationErrorCollection errors = new ValidationErrorCollection();
				builder.Validate(errors);
				this.ProcessErrors("Validation", errors, ref endMessage);
			}
			catch (Exception e)
			{
				this.HandleException(e, "There were unexpected errors during the validation process. If this problem persists, please contact Bluefin Labs.");
			}
			finally
			{
				this.EndTask(endMessage);
			}
		}

		/// <summary>
		/// Maps the builder outcome to status text and a message box, and returns it for
		/// BuildProject's go/no-go check. Example: task "Build" with one warning and no errors
		/// gives SuccessWithWarnings, the status "Build succeeded (with warnings)" and a box
		/// listing "Warnings:" then "-&gt; text".
		/// </summary>
		private BuildResult ProcessErrors(string task, ValidationErrorCollection errors, ref string endMessage)
		{
			string message;
			BuildResult buildResult = this._currentProject.GetBuildResult(errors);

			switch (buildResult)
			{
				case BuildResult.Success:
					endMessage = String.Format("{0} succeeded", task);
					message = endMessage;
					break;
				case BuildResult.SuccessWithWarnings:
					endMessage = String.Format("{0} succeeded (with warnings)", task);
					message = endMessage;
					break;
				case BuildResult.FailWithWarnings:
					endMessage = String.Format("{0} failed (warnings only)", task);
					// Only this case has a longer box text than status text, pointing at the
					// IgnoreWarnings project property.
					message = String.Format("{0} failed (warnings only). You can ignore warnings by changing the setting in the project properties", task);
					break;
				case BuildResult.Fail:
					endMessage = String.Format("{0} failed", task);
					message = endMessage;
					break;
				default:
					// An unhandled result throws; the caller's catch reports it through
					// HandleException, and the status keeps its failed text.
					throw new NotSupportedException("BuildResult not supported yet!");
			}

			// The list box is shown through ShowError whenever there is any warning or error, even
			// when the result counts as success.
			if (errors.Count > 0)
			{
				System.Text.StringBuilder msg = new System.Text.StringBuilder(message + "\n\n");

				if (errors.Warnings.Count > 0)
				{
					msg.AppendLine("Warnings:");
					foreach (ValidationError ve in errors.Warnings)
					{
						msg.AppendLine(String.Format("-> {0}", ve.Message));
					}
					msg.AppendLine();
				}

				if (errors.Errors.Count > 0)
				{
					msg.AppendLine("Errors:");
					foreach (ValidationError ve in errors.Errors)
					{
						msg.AppendLine(String.Format("-> {0}", ve.Message));
					}
					msg.AppendLine();
				}

				StdMessageBox.ShowError(msg.ToString());
			}
			return buildResult;
		}

		private void HandleException(Exception e, String errorMessage)
		{
			// Writes the crash dump before showing the message, so the dump exists even if the box
			// is left open.
			DumpException(e, errorMessage);
			StdMessageBox.ShowError(errorMessage);
		}

		private static void DumpException(Exception e, String message)
		{
			ExceptionDump.Dump(e, message, FileManager.GetSpecialFilename(SpecialFiles.CrashDump));
		}

		/// <summary>
		/// Public and static with the signature of a ThreadExceptionEventHandler. After dumping and
		/// showing ExceptionHandlerForm modally, it exits the application.
		/// </summary>
		public static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			DumpException(e.Exception, "Application_ThreadException");
			ExceptionHandlerForm dlg = new ExceptionHandlerForm();
			dlg.ShowDialog();
			Application.Exit();
		}

		/// <summary>
		/// Paired with EndTask, which the callers run in finally so the wait cursor is always
		/// cleared.
		/// </summary>
		private void BeginTask(String message)
		{
			this.sbField.Text = message;
			this.Cursor = Cursors.WaitCursor;
		}

		private void EndTask(String message)
		{
			this.sbField.Text = message;
			this.Cursor = Cursors.Default;
		}

		private void UpdateUiStatus()
		{
			String shortName = "New Project";
			// With no project the title shows "New Project" with an asterisk, and both Open Last
			// items are disabled.
			bool shellIsDirty = true;

			this.activateNowMenuItem.Enabled = _evaluationMode;
			this.buyActivationCodeMenuItem.Enabled = _evaluationMode;

			if (this._currentProject != null)
			{
				// A project that has never been saved counts as dirty even without edits.
				shellIsDirty = this._isProjectDirty || String.IsNullOrEmpty(this._currentProject.Filename);

				if (!String.IsNullOrEmpty(this._currentProject.Filename)) shortName = Path.GetFileName(this._currentProject.Filename);

				// These items are enabled only for a non-empty stored path, the same test the open
				// methods use before acting.
				this.openDepPageMainMenuItem.Enabled = (this._currentProject.UserOptions.LastDeploymentPage != null && this._currentProject.UserOptions.LastDeploymentPage.Length > 0);
				this.openOutputDirMainMenuItem.Enabled = (this._currentProject.UserOptions.LastOutputDirectory != null && this._currentProject.UserOptions.LastOutputDirectory.Length > 0);
			}
			else
			{
				this.openDepPageMainMenuItem.Enabled = false;
				this.openOutputDirMainMenuItem.Enabled = false;
			}

			// "Ready" replaces the status text only while the project shows as dirty; otherwise a
			// finished task's message stays visible.
			if (shellIsDirty) this.sbField.Text = "Ready";
			// Example: "ZaldaRo - EvaluationMode [App.cmproj*]" in evaluation mode with
			// unsaved edits, or "ZaldaRo [New Project*]" for an unsaved project.
			this.Text = String.Format("{0}{3} [{1}{2}]", Constants.APP_NAME, shortName, shellIsDirty ? "*" : "", this._evaluationMode ? " - EvaluationMode" : "");
		}


		private void ShowAbout()
		{
			using DlgAbout dlg = new DlgAbout();
			dlg.ShowDialog(this);
		}

		private void preferencesMainMenuItem_Click(object sender, System.EventArgs e)
		{
			using DlgPreferences dlg = new DlgPreferences();

			// The resolved file list is refreshed only after OK; a cancelled dialog changes
			// nothing here.
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				this.peMain.FileEditor.RefreshResolvedFileList();
			}
		}

		private void propertiesMainMenuItem_Click(object sender, System.EventArgs e)
		{
			ProjectPropertiesEditor editor = new ProjectPropertiesEditor();
			using UiMapperForm mapForm = new UiMapperForm(editor, "Project Properties");
			// Edits the project's own Properties object. ObjectEdited decides whether the project
			// becomes dirty, and a cancelled or unchanged dialog leaves the flag alone.
			editor.LoadObject(this._currentProject.Properties);
			mapForm.ShowDialog(this);

			if (mapForm.ObjectEdited)
			{
				this._isProjectDirty = true;
				this.UpdateUiStatus();

				this.peMain.FileEditor.RefreshResolvedFileList();
			}
		}

		/// <summary>
		/// Builds the defaults for a new project. The nested initializers assign into the section
		/// objects the Project constructor already holds rather than replacing them. In
		/// DeploymentUrl and ManifestOutputDirectory, the application-name macro string fills each
		/// {0}, twice in the URL.
		/// </summary>
		public static Project CreateNewProject() => new Project
		{
			BuildSettings =
			{
				DeploymentPageFile = "",
				DeploymentPageGenerationMode = global::ZaldaRo.Core.DeploymentPageGenerationMode.Auto,
				DeploymentPageOutputMode = global::ZaldaRo.Core.DeploymentPageOutputMode.Auto,
				DeploymentPageTemplate = "",
				SigningCertificateType = global::ZaldaRo.Core.SigningCertificateType.File,
				SigningCertificate = "",
				SigningCertificateThumbprint = "",
				SigningCertificatePwd = "",
				SigningCertificateTimestamp = "",
				SigningCertificateForceSha1 = false
			},
			GeneralInformation =
			{
				ApplicationName = "My Application",
				ApplicationVersion = new WildCardVersion(1, 0, 0, 0),
				AutoIncrementVersion = true,
				AutoDetectMainExeVersion = false,
				CompanyName = "My Company",
				DeploymentUrl = String.Format("http://localhost/{0}/{0}.application", MacroManager.GetMacroString(MacroManager.MACRO_APP_NAME)),
				DepManToAppManPath = "",
				GenerateManifestNames = true,
				ManifestOutputDirectory = String.Format("C:\\Inetpub\\wwwroot\\{0}", MacroManager.GetMacroString(MacroManager.MACRO_APP_NAME)),
				SupportUrl = "",
				ErrorUrl = "",
				ProductName = ""
			},
			InstallationSettings =
			{
				BlockUrlActivation = false,
				InstallApplication = true,
				MinimumOSVersion = "",
				MinimumOSVersionUrl = "",
				TrustUrlParams = false
			},
			Properties =
			{
				Culture = "neutral",
				Processor = "msil",
				UseDotDeployExt = true,
				UseRelativePaths = true,
				IgnoreWarnings = false,
				DetectProcessor = true,
				ReplaceMacrosInConfigFile = true
			},
			UpdateSettings =
			{
				AlwaysCheckForUpdates = true,
				EnforceMinimumVersion = false,
				ForegroundUpdates = true,
				MinimumVersion = new WildCardVersion(),
				UpdateInterval = 0,
				UpdateIntervalUnit = Microsoft.Build.Tasks.Deployment.ManifestUtilities.UpdateUnit.Hours,
				UpdatesEnabled = true
			}
		};

		private void activateNowMenuItem_Click(object sender, EventArgs e)
		{
			// Passes the field by reference, so ActivateNow can change evaluation mode. The title
			// and activation items are refreshed only when it returns true.
			if (Quamevan.ActivateNow(ref this._evaluationMode, true))
			{
				this.UpdateUiStatus();
			}
		}

		private void supportSiteMenuItem_Click(object sender, EventArgs e)
		{
			WebSiteHelper.ContactSupport();
		}

		private void buyActivationCodeMenuItem_Click(object sender, EventArgs e)
		{
			WebSiteHelper.BuyActivationCode();
		}

		private void onlineHelpMenuItem_Click(object sender, EventArgs e)
		{
			WebSiteHelper.OnlineHelp();
		}

		private void showContextHelpMenuItem_Click(object sender, EventArgs e)
		{
			// Toggles and saves at once; the menu check mark follows through RefreshMenuChecks.
			Preferences.Values.ShowHelpPanel = !Preferences.Values.ShowHelpPanel;
			Preferences.Instance.Save();
		}

		private void onlineQuickStartMenuItem_Click(object sender, EventArgs e)
		{
			WebSiteHelper.OnlineQuickStart();
		}

		private void onlineCommandLineGuideMenuItem_Click(object sender, EventArgs e)
		{
			WebSiteHelper.OnlineCommandLineGuide();
		}

		private void FrmMain_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
			{
				HelpManager.RequestHelp(this.peMain.CurrentHelpContext);
			}
		}

		private void FrmMain_Resize(object sender, EventArgs e)
		{
			// Each Resize event saves preferences. Minimising or restoring stores false, and
			// maximising stores true.
			Preferences.Values.StartMaximised = (this.WindowState == FormWindowState.Maximized);
			Preferences.Instance.Save();
		}

		private void OpenOutputDirectory()
		{
			// Ensure directory exists
			if (this._currentProject == null || this._currentProject.UserOptions.LastOutputDirectory == null || this._currentProject.UserOptions.LastOutputDirectory.Length == 0)
				return;

			if (!Directory.Exists(this._currentProject.UserOptions.LastOutputDirectory))
			{
				// A recorded folder that has since been removed gets a warning instead of reaching
				// Process.Start.
				StdMessageBox.ShowWarning(String.Format("Last output directory '{0}' no longer exists", this._currentProject.UserOptions.LastOutputDirectory));
				return;
			}

			// Opens File Explorer at a path 
			Process.Start(this._currentProject.UserOptions.LastOutputDirectory);
		}

		private void OpenDeploymentPage()
		{
			// Same guards as OpenOutputDirectory, but the recorded path must be an existing file
			// rather than a folder.
			if (this._currentProject == null || this._currentProject.UserOptions.LastDeploymentPage == null || this._currentProject.UserOptions.LastDeploymentPage.Length == 0)
				return;
			if (!File.Exists(this._currentProject.UserOptions.LastDeploymentPage))
			{
				StdMessageBox.ShowWarning(String.Format("Last deployment page '{0}' no longer exists", this._currentProject.UserOptions.LastDeploymentPage));
				return;
			}

			// Opens the Deployment Page in the default browser or application associated with the file extension.
			Process.Start(this._currentProject.UserOptions.LastDeploymentPage);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					// components holds designer-created items; the controls themselves are
					// disposed through base.Dispose.
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
			this.mnuMain = new System.Windows.Forms.MenuStrip();
			this.fileMainMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.newMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.saveMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAsMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.recentProjectsMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.preferencesMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
			this.exitMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.projectMainMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.openOutputDirMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openDepPageMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
			this.buildMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.validateMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
			this.propertiesMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpMainMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
			this.showContextHelpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.onlineHelpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.onlineQuickStartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.onlineCommandLineGuideMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
			this.activateNowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.buyActivationCodeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.supportSiteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tsMain = new System.Windows.Forms.ToolStrip();
			this.tbBtnNew = new System.Windows.Forms.ToolStripButton();
			this.tbBtnOpen = new System.Windows.Forms.ToolStripButton();
			this.tbBtnSave = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tbBtnValidate = new System.Windows.Forms.ToolStripButton();
			this.tbBtnBuild = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this._activeMacroSchemeLabel = new System.Windows.Forms.ToolStripLabel();
			this._activeMacroSchemeCombo = new System.Windows.Forms.ToolStripComboBox();
			this.sbMain = new System.Windows.Forms.StatusStrip();
			this.sbField = new System.Windows.Forms.ToolStripStatusLabel();
			this.peMain = new ZaldaRo.Presentation.ProjectEditor();
			this.mnuMain.SuspendLayout();
			this.tsMain.SuspendLayout();
			this.sbMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// mnuMain
			// 
			this.mnuMain.Items.AddRange(new ToolStripItem[] {
            this.fileMainMenu,
            this.projectMainMenu,
            this.helpMainMenu});
			this.mnuMain.Location = new System.Drawing.Point(0, 0);
			this.mnuMain.Name = "mnuMain";
			this.mnuMain.ShowItemToolTips = true;
			this.mnuMain.Size = new System.Drawing.Size(1008, 24);
			this.mnuMain.TabIndex = 0;
			this.mnuMain.TabStop = true;
			this.mnuMain.Text = "menuStrip1";
			// 
			// fileMainMenu
			// 
			this.fileMainMenu.DropDownItems.AddRange(new ToolStripItem[] {
            this.newMainMenuItem,
            this.openMainMenuItem,
            this.toolStripMenuItem2,
            this.saveMainMenuItem,
            this.saveAsMainMenuItem,
            this.toolStripMenuItem1,
            this.recentProjectsMainMenuItem,
            this.toolStripMenuItem3,
            this.preferencesMainMenuItem,
            this.toolStripMenuItem4,
            this.exitMainMenuItem});
			this.fileMainMenu.Name = "fileMainMenu";
			this.fileMainMenu.Size = new System.Drawing.Size(37, 20);
			this.fileMainMenu.Text = "&File";
			// 
			// newMainMenuItem
			// 
			this.newMainMenuItem.Name = "newMainMenuItem";
			this.newMainMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.N)));
			this.newMainMenuItem.Size = new System.Drawing.Size(155, 22);
			this.newMainMenuItem.Text = "&New";
			this.newMainMenuItem.Click += new System.EventHandler(this.newMainMenuItem_Click);
			// 
			// openMainMenuItem
			// 
			this.openMainMenuItem.Name = "openMainMenuItem";
			this.openMainMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.O)));
			this.openMainMenuItem.Size = new System.Drawing.Size(155, 22);
			this.openMainMenuItem.Text = "&Open...";
			this.openMainMenuItem.Click += new System.EventHandler(this.openMainMenuItem_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(152, 6);
			// 
			// saveMainMenuItem
			// 
			this.saveMainMenuItem.Name = "saveMainMenuItem";
			this.saveMainMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.S)));
			this.saveMainMenuItem.Size = new System.Drawing.Size(155, 22);
			this.saveMainMenuItem.Text = "&Save";
			this.saveMainMenuItem.Click += new System.EventHandler(this.saveMainMenuItem_Click);
			// 
			// saveAsMainMenuItem
			// 
			this.saveAsMainMenuItem.Name = "saveAsMainMenuItem";
			this.saveAsMainMenuItem.Size = new System.Drawing.Size(155, 22);
			this.saveAsMainMenuItem.Text = "Save &As...";
			this.saveAsMainMenuItem.Click += new System.EventHandler(this.saveAsMainMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(152, 6);
			// 
			// recentProjectsMainMenuItem
			// 
			this.recentProjectsMainMenuItem.Name = "recentProjectsMainMenuItem";
			this.recentProjectsMainMenuItem.Size = new System.Drawing.Size(155, 22);
			this.recentProjectsMainMenuItem.Text = "Recent Projects";
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(152, 6);
			// 
			// preferencesMainMenuItem
			// 
			this.preferencesMainMenuItem.Name = "preferencesMainMenuItem";
			this.preferencesMainMenuItem.Size = new System.Drawing.Size(155, 22);
			this.preferencesMainMenuItem.Text = "Preferences...";
			this.preferencesMainMenuItem.Click += new System.EventHandler(this.preferencesMainMenuItem_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new System.Drawing.Size(152, 6);
			// 
			// exitMainMenuItem
			// 
			this.exitMainMenuItem.Name = "exitMainMenuItem";
			this.exitMainMenuItem.ShortcutKeys = ((Keys)((Keys.Alt | Keys.F4)));
			this.exitMainMenuItem.Size = new System.Drawing.Size(155, 22);
			this.exitMainMenuItem.Text = "E&xit";
			this.exitMainMenuItem.Click += new System.EventHandler(this.exitMainMenuItem_Click);
			// 
			// projectMainMenu
			// 
			this.projectMainMenu.DropDownItems.AddRange(new ToolStripItem[] {
            this.openOutputDirMainMenuItem,
            this.openDepPageMainMenuItem,
            this.toolStripMenuItem7,
            this.buildMainMenuItem,
            this.validateMainMenuItem,
            this.toolStripMenuItem6,
            this.propertiesMainMenuItem});
			this.projectMainMenu.Name = "projectMainMenu";
			this.projectMainMenu.Size = new System.Drawing.Size(56, 20);
			this.projectMainMenu.Text = "&Project";
			// 
			// openOutputDirMainMenuItem
			// 
			this.openOutputDirMainMenuItem.Name = "openOutputDirMainMenuItem";
			this.openOutputDirMainMenuItem.ShortcutKeys = Keys.Control | Keys.F;
			this.openOutputDirMainMenuItem.Size = new System.Drawing.Size(265, 22);
			this.openOutputDirMainMenuItem.Text = "Open Last Output &Folder";
			this.openOutputDirMainMenuItem.Click += new System.EventHandler(this.openOutputDirMainMenuItem_Click);
			// 
			// openDepPageMainMenuItem
			// 
			this.openDepPageMainMenuItem.Name = "openDepPageMainMenuItem";
			this.openDepPageMainMenuItem.ShortcutKeys = Keys.Control | Keys.P;
			this.openDepPageMainMenuItem.Size = new System.Drawing.Size(265, 22);
			this.openDepPageMainMenuItem.Text = "Open Last Deployment &Page";
			this.openDepPageMainMenuItem.Click += new System.EventHandler(this.openDepPageMainMenuItem_Click);
			// 
			// toolStripMenuItem7
			// 
			this.toolStripMenuItem7.Name = "toolStripMenuItem7";
			this.toolStripMenuItem7.Size = new System.Drawing.Size(262, 6);
			// 
			// buildMainMenuItem
			// 
			this.buildMainMenuItem.Name = "buildMainMenuItem";
			this.buildMainMenuItem.ShortcutKeys = ((Keys)((Keys.F7)));
			this.buildMainMenuItem.Size = new System.Drawing.Size(265, 22);
			this.buildMainMenuItem.Text = "&Deploy";
			this.buildMainMenuItem.Click += new System.EventHandler(this.buildMainMenuItem_Click);
			// 
			// validateMainMenuItem
			// 
			this.validateMainMenuItem.Name = "validateMainMenuItem";
			this.validateMainMenuItem.ShortcutKeys = ((Keys)((Keys.F7 | Keys.Shift)));
			this.validateMainMenuItem.Size = new System.Drawing.Size(265, 22);
			this.validateMainMenuItem.Text = "&Validate";
			this.validateMainMenuItem.Click += new System.EventHandler(this.validateMainMenuItem_Click);
			// 
			// toolStripMenuItem6
			// 
			this.toolStripMenuItem6.Name = "toolStripMenuItem6";
			this.toolStripMenuItem6.Size = new System.Drawing.Size(262, 6);
			// 
			// propertiesMainMenuItem
			// 
			this.propertiesMainMenuItem.Name = "propertiesMainMenuItem";
			this.propertiesMainMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.R)));
			this.propertiesMainMenuItem.Size = new System.Drawing.Size(265, 22);
			this.propertiesMainMenuItem.Text = "P&roperties";
			this.propertiesMainMenuItem.Click += new System.EventHandler(this.propertiesMainMenuItem_Click);
			// 
			// helpMainMenu
			// 
			this.helpMainMenu.DropDownItems.AddRange(new ToolStripItem[] {
            this.aboutMainMenuItem,
            this.toolStripMenuItem8,
            this.showContextHelpMenuItem,
            this.onlineHelpMenuItem,
            this.onlineQuickStartMenuItem,
            this.onlineCommandLineGuideMenuItem,
            this.toolStripMenuItem5,
            this.activateNowMenuItem,
            this.buyActivationCodeMenuItem,
            this.supportSiteMenuItem});
			this.helpMainMenu.Name = "helpMainMenu";
			this.helpMainMenu.Size = new System.Drawing.Size(44, 20);
			this.helpMainMenu.Text = "&Help";
			// 
			// aboutMainMenuItem
			// 
			this.aboutMainMenuItem.Name = "aboutMainMenuItem";
			this.aboutMainMenuItem.Size = new System.Drawing.Size(237, 22);
			this.aboutMainMenuItem.Text = "&About ZaldaRo...";
			this.aboutMainMenuItem.Click += new System.EventHandler(this.aboutMainMenuItem_Click);
			// 
			// toolStripMenuItem8
			// 
			this.toolStripMenuItem8.Name = "toolStripMenuItem8";
			this.toolStripMenuItem8.Size = new System.Drawing.Size(234, 6);
			// 
			// showContextHelpMenuItem
			// 
			this.showContextHelpMenuItem.Name = "showContextHelpMenuItem";
			this.showContextHelpMenuItem.Size = new System.Drawing.Size(237, 22);
			this.showContextHelpMenuItem.Text = "Show Context Help";
			this.showContextHelpMenuItem.Click += new System.EventHandler(this.showContextHelpMenuItem_Click);
			// 
			// onlineHelpMenuItem
			// 
			this.onlineHelpMenuItem.Name = "onlineHelpMenuItem";
			this.onlineHelpMenuItem.Size = new System.Drawing.Size(237, 22);
			this.onlineHelpMenuItem.Text = "Online Help...";
			this.onlineHelpMenuItem.Click += new System.EventHandler(this.onlineHelpMenuItem_Click);
			// 
			// onlineQuickStartMenuItem
			// 
			this.onlineQuickStartMenuItem.Name = "onlineQuickStartMenuItem";
			this.onlineQuickStartMenuItem.Size = new System.Drawing.Size(237, 22);
			this.onlineQuickStartMenuItem.Text = "Online Quick Start Guide...";
			this.onlineQuickStartMenuItem.Click += new System.EventHandler(this.onlineQuickStartMenuItem_Click);
			// 
			// onlineCommandLineGuideMenuItem
			// 
			this.onlineCommandLineGuideMenuItem.Name = "onlineCommandLineGuideMenuItem";
			this.onlineCommandLineGuideMenuItem.Size = new System.Drawing.Size(237, 22);
			this.onlineCommandLineGuideMenuItem.Text = "Online Command Line Guide...";
			this.onlineCommandLineGuideMenuItem.Click += new System.EventHandler(this.onlineCommandLineGuideMenuItem_Click);
			// 
			// toolStripMenuItem5
			// 
			this.toolStripMenuItem5.Name = "toolStripMenuItem5";
			this.toolStripMenuItem5.Size = new System.Drawing.Size(234, 6);
			// 
			// activateNowMenuItem
			// 
			this.activateNowMenuItem.Name = "activateNowMenuItem";
			this.activateNowMenuItem.Size = new System.Drawing.Size(237, 22);
			this.activateNowMenuItem.Text = "Activate Now...";
			this.activateNowMenuItem.Click += new System.EventHandler(this.activateNowMenuItem_Click);
			// 
			// buyActivationCodeMenuItem
			// 
			this.buyActivationCodeMenuItem.Name = "buyActivationCodeMenuItem";
			this.buyActivationCodeMenuItem.Size = new System.Drawing.Size(237, 22);
			this.buyActivationCodeMenuItem.Text = "Buy Activation Code...";
			this.buyActivationCodeMenuItem.Click += new System.EventHandler(this.buyActivationCodeMenuItem_Click);
			// 
			// supportSiteMenuItem
			// 
			this.supportSiteMenuItem.Name = "supportSiteMenuItem";
			this.supportSiteMenuItem.Size = new System.Drawing.Size(237, 22);
			this.supportSiteMenuItem.Text = "Contact Support...";
			this.supportSiteMenuItem.Click += new System.EventHandler(this.supportSiteMenuItem_Click);
			// 
			// tsMain
			// 
			this.tsMain.Items.AddRange(new ToolStripItem[] {
            this.tbBtnNew,
            this.tbBtnOpen,
            this.tbBtnSave,
            this.toolStripSeparator1,
            this.tbBtnValidate,
            this.tbBtnBuild,
            this.toolStripSeparator2,
            this._activeMacroSchemeLabel,
            this._activeMacroSchemeCombo});
			this.tsMain.Location = new System.Drawing.Point(0, 24);
			this.tsMain.Name = "tsMain";
			this.tsMain.Size = new System.Drawing.Size(1008, 25);
			this.tsMain.TabIndex = 1;
			this.tsMain.TabStop = true;
			this.tsMain.Text = "toolStrip1";
			// 
			// tbBtnNew
			// 
			this.tbBtnNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbBtnNew.Image = ((System.Drawing.Image)(resources.GetObject("tbBtnNew.Image")));
			this.tbBtnNew.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbBtnNew.Name = "tbBtnNew";
			this.tbBtnNew.Size = new System.Drawing.Size(23, 22);
			this.tbBtnNew.Text = "New";
			this.tbBtnNew.Click += new System.EventHandler(this.tbBtnNew_Click);
			// 
			// tbBtnOpen
			// 
			this.tbBtnOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbBtnOpen.Image = ((System.Drawing.Image)(resources.GetObject("tbBtnOpen.Image")));
			this.tbBtnOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbBtnOpen.Name = "tbBtnOpen";
			this.tbBtnOpen.Size = new System.Drawing.Size(23, 22);
			this.tbBtnOpen.Text = "Open";
			this.tbBtnOpen.Click += new System.EventHandler(this.tbBtnOpen_Click);
			// 
			// tbBtnSave
			// 
			this.tbBtnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbBtnSave.Image = ((System.Drawing.Image)(resources.GetObject("tbBtnSave.Image")));
			this.tbBtnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbBtnSave.Name = "tbBtnSave";
			this.tbBtnSave.Size = new System.Drawing.Size(23, 22);
			this.tbBtnSave.Text = "Save";
			this.tbBtnSave.Click += new System.EventHandler(this.tbBtnSave_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// tbBtnValidate
			// 
			this.tbBtnValidate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbBtnValidate.Image = ((System.Drawing.Image)(resources.GetObject("tbBtnValidate.Image")));
			this.tbBtnValidate.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbBtnValidate.Name = "tbBtnValidate";
			this.tbBtnValidate.Size = new System.Drawing.Size(23, 22);
			this.tbBtnValidate.Text = "Validate";
			this.tbBtnValidate.Click += new System.EventHandler(this.tbBtnValidate_Click);
			// 
			// tbBtnBuild
			// 
			this.tbBtnBuild.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbBtnBuild.Image = ((System.Drawing.Image)(resources.GetObject("tbBtnBuild.Image")));
			this.tbBtnBuild.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbBtnBuild.Name = "tbBtnBuild";
			this.tbBtnBuild.Size = new System.Drawing.Size(23, 22);
			this.tbBtnBuild.Text = "Deploy";
			this.tbBtnBuild.Click += new System.EventHandler(this.tbBtnBuild_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// _activeMacroSchemeLabel
			// 
			this._activeMacroSchemeLabel.Name = "_activeMacroSchemeLabel";
			this._activeMacroSchemeLabel.Size = new System.Drawing.Size(125, 22);
			this._activeMacroSchemeLabel.Text = "Active Macro Scheme:";
			// 
			// _activeMacroSchemeCombo
			// 
			this._activeMacroSchemeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._activeMacroSchemeCombo.Name = "_activeMacroSchemeCombo";
			this._activeMacroSchemeCombo.Size = new System.Drawing.Size(121, 25);
			this._activeMacroSchemeCombo.SelectedIndexChanged += new System.EventHandler(this._activeMacroScheme_SelectedIndexChanged);
			// 
			// sbMain
			// 
			this.sbMain.Items.AddRange(new ToolStripItem[] {
            this.sbField});
			this.sbMain.Location = new System.Drawing.Point(0, 690);
			this.sbMain.Name = "sbMain";
			this.sbMain.Size = new System.Drawing.Size(1008, 22);
			this.sbMain.TabIndex = 3;
			this.sbMain.Text = "statusStrip1";
			// 
			// sbField
			// 
			this.sbField.Name = "sbField";
			this.sbField.Size = new System.Drawing.Size(39, 17);
			this.sbField.Text = "Ready";
			// 
			// peMain
			// 
			this.peMain.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
			this.peMain.BackColor = System.Drawing.SystemColors.Control;
			this.peMain.Location = new System.Drawing.Point(2, 53);
			this.peMain.Name = "peMain";
			this.peMain.Size = new System.Drawing.Size(1002, 634);
			this.peMain.TabIndex = 2;
			// 
			// FrmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(1008, 712);
			this.Controls.Add(this.sbMain);
			this.Controls.Add(this.peMain);
			this.Controls.Add(this.tsMain);
			this.Controls.Add(this.mnuMain);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MainMenuStrip = this.mnuMain;
			this.MinimumSize = new System.Drawing.Size(1024, 750);
			this.Name = "FrmMain";
			this.Text = "ZaldaRo - Project Editor";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.FrmMain_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmMain_KeyDown);
			this.Resize += new System.EventHandler(this.FrmMain_Resize);
			this.mnuMain.ResumeLayout(false);
			this.mnuMain.PerformLayout();
			this.tsMain.ResumeLayout(false);
			this.tsMain.PerformLayout();
			this.sbMain.ResumeLayout(false);
			this.sbMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
