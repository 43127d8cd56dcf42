/*
 * Hosts a single project editor. It keeps one Project in _currentProject and tracks unsaved edits
 * in _isProjectDirty. Menu, toolbar, recent-file and start-up actions all reach NewProject or
 * OpenProject. These first pass through CloseProject, which asks about unsaved changes, and then
 * through ShowProject, which loads the project into peMain, registers its macros, clears the dirty
 * flag and redraws the title through UpdateUiStatus. Build and validate save first, run a
 * ProjectBuilder and hand the collected errors to ProcessErrors for the status text and error
 * dialog. Static Preferences, MacroManager and HelpManager events keep the menu check, scheme
 * combo and help requests in step with shared settings.
 */
#region Imports
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BrisaLin.Libraries.Presentation;
using BrisaLin.Presentation.Controls;
using BrisaLin.Presentation.Forms;
using BrisaLin.Core;
using System.IO;
using BrisaLin.Presentation;
using ZaldaRo.Libraries.Core;
using ZaldaRo.Configuration;
using ZaldaRo.ManifestBuilder;
using ZaldaRo.Presentation;
#endregion
#region Type Definition
namespace ZaldaRo.Apps.ProjectEditor
{
	public class FrmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Maximum number of entries the recent project list keeps; passed to RecentFileList when
		/// InitialiseRecentFiles creates it.
		/// </summary>
		private const int MAX_RECENT_FILE = 4;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuStrip mnuMain;
		private System.Windows.Forms.ToolStrip tsMain;
		private System.Windows.Forms.ToolStripMenuItem fileMainMenu;
		private System.Windows.Forms.ToolStripMenuItem newMainMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openMainMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem saveMainMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveAsMainMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem recentProjectsMainMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem exitMainMenuItem;
		private System.Windows.Forms.ToolStripMenuItem projectMainMenu;
		private System.Windows.Forms.ToolStripMenuItem buildMainMenuItem;
		private System.Windows.Forms.ToolStripMenuItem validateMainMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpMainMenu;
		private System.Windows.Forms.ToolStripMenuItem aboutMainMenuItem;
		private ZaldaRo.Presentation.ProjectEditor peMain;
		private System.Windows.Forms.ToolStripButton tbBtnOpen;
		private System.Windows.Forms.ToolStripButton tbBtnSave;
		private System.Windows.Forms.ToolStripButton tbBtnNew;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton tbBtnValidate;
		private System.Windows.Forms.ToolStripButton tbBtnBuild;
		private System.Windows.Forms.ToolStripMenuItem preferencesMainMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
		private System.Windows.Forms.StatusStrip sbMain;
		private System.Windows.Forms.ToolStripStatusLabel sbField;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
		private System.Windows.Forms.ToolStripMenuItem propertiesMainMenuItem;
		private System.Windows.Forms.ToolStripMenuItem activateNowMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
		private System.Windows.Forms.ToolStripMenuItem supportSiteMenuItem;
		private System.Windows.Forms.ToolStripMenuItem buyActivationCodeMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
		private System.Windows.Forms.ToolStripMenuItem showContextHelpMenuItem;
		private System.Windows.Forms.ToolStripMenuItem onlineHelpMenuItem;
		private System.Windows.Forms.ToolStripMenuItem onlineQuickStartMenuItem;
		private System.Windows.Forms.ToolStripComboBox _activeMacroSchemeCombo;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripLabel _activeMacroSchemeLabel;
		private System.Windows.Forms.ToolStripMenuItem onlineCommandLineGuideMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openOutputDirMainMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openDepPageMainMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
		/// <summary>
		/// Builds the Recent Projects submenu from _fileList and raises FileClicked, which routes
		/// the chosen file through OpenProject(string).
		/// </summary>
		private BrisaLin.Presentation.Controls.RecentFileListMenuItemManager _fileListMan;
		/// <summary>
		/// Path given to the one-argument constructor; when non-null, FrmMain_Load opens it instead
		/// of running the start-up preference action.
		/// </summary>
		private string _launchedProjectFile;
		private RecentFileList _fileList;
		/// <summary>
		/// Project shown in peMain, or null until the first ShowProject; Save, Properties and the
		/// output-folder commands return early while it is null.
		/// </summary>
		private Project _currentProject;
		/// <summary>
		/// Set by any edit, scheme change or properties edit; cleared by ShowProject, a successful
		/// DoSaveProject and a "No" answer in DoCloseProject, and read by DoCloseProject to decide
		/// whether to prompt.
		/// </summary>
		private bool _isProjectDirty;
		/// <summary>
		/// Filled by the licence check in FrmMain_Load and updated by activation; it drives the
		/// title suffix and whether the activation menu items are enabled.
		/// </summary>
		private bool _evaluationMode;

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support.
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
			this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.fileMainMenu,
				this.projectMainMenu,
				this.helpMainMenu});
			this.mnuMain.Location = new System.Drawing.Point(0, 0);
			this.mnuMain.Name = "mnuMain";
			this.mnuMain.ShowItemToolTips = true;
			this.mnuMain.Size = new System.Drawing.Size(847, 24);
			this.mnuMain.TabIndex = 0;
			this.mnuMain.TabStop = true;
			this.mnuMain.Text = "menuStrip1";
			//
			// fileMainMenu
			//
			this.fileMainMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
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
			this.newMainMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N;
			this.newMainMenuItem.Size = new System.Drawing.Size(155, 22);
			this.newMainMenuItem.Text = "&New";
			this.newMainMenuItem.Click += new System.EventHandler(this.newMainMenuItem_Click);
			//
			// openMainMenuItem
			//
			this.openMainMenuItem.Name = "openMainMenuItem";
			this.openMainMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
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
			this.saveMainMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S;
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
			this.exitMainMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4;
			this.exitMainMenuItem.Size = new System.Drawing.Size(155, 22);
			this.exitMainMenuItem.Text = "E&xit";
			this.exitMainMenuItem.Click += new System.EventHandler(this.exitMainMenuItem_Click);
			//
			// projectMainMenu
			//
			this.projectMainMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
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
			this.openOutputDirMainMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F;
			this.openOutputDirMainMenuItem.Size = new System.Drawing.Size(265, 22);
			this.openOutputDirMainMenuItem.Text = "Open Last Output &Folder";
			this.openOutputDirMainMenuItem.Click += new System.EventHandler(this.openOutputDirMainMenuItem_Click);
			//
			// openDepPageMainMenuItem
			//
			this.openDepPageMainMenuItem.Name = "openDepPageMainMenuItem";
			this.openDepPageMainMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P;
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
			this.buildMainMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F7;
			this.buildMainMenuItem.Size = new System.Drawing.Size(265, 22);
			this.buildMainMenuItem.Text = "&Deploy";
			this.buildMainMenuItem.Click += new System.EventHandler(this.buildMainMenuItem_Click);
			//
			// validateMainMenuItem
			//
			this.validateMainMenuItem.Name = "validateMainMenuItem";
			this.validateMainMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F7;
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
			this.propertiesMainMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R;
			this.propertiesMainMenuItem.Size = new System.Drawing.Size(265, 22);
			this.propertiesMainMenuItem.Text = "P&roperties";
			this.propertiesMainMenuItem.Click += new System.EventHandler(this.propertiesMainMenuItem_Click);
			//
			// helpMainMenu
			//
			this.helpMainMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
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
			this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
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
			this.tsMain.Size = new System.Drawing.Size(847, 25);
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
			this.sbMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.sbField});
			this.sbMain.Location = new System.Drawing.Point(0, 500);
			this.sbMain.Name = "sbMain";
			this.sbMain.Size = new System.Drawing.Size(847, 22);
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
			this.peMain.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.peMain.BackColor = System.Drawing.SystemColors.Control;
			this.peMain.Location = new System.Drawing.Point(2, 53);
			this.peMain.Name = "peMain";
			this.peMain.Size = new System.Drawing.Size(841, 444);
			this.peMain.TabIndex = 2;
			//
			// FrmMain
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(847, 522);
			this.Controls.Add(this.sbMain);
			this.Controls.Add(this.peMain);
			this.Controls.Add(this.tsMain);
			this.Controls.Add(this.mnuMain);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MainMenuStrip = this.mnuMain;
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

		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of the FrmMain class.
		/// </summary>
		/// <param name="filename"></param>
		public FrmMain(string filename)
			: this()
		{
			// Remember it
			_launchedProjectFile = filename;
		}

		/// <summary>
		/// Initializes a new instance of the FrmMain class.
		/// </summary>
		public FrmMain()
		{
			//
			// Initialize all compenents on the form
			//
			InitializeComponent();

			//
			// Initialise additional items
			//
			this.InitialiseImages();
			// The recent list must exist before FrmMain_Load runs, because the
			// OpenMostRecentProject start-up path reads _fileList.Filenames.
			this.InitialiseRecentFiles();

			this.aboutMainMenuItem.Text = String.Format("About {0}...", "ZaldaRo");

			// Go listen for object changes
			peMain.ObjectChanged += new EventHandler(this.peMain_ObjectChanged);

			// Go listen for help requests
			HelpManager.HelpRequested += new HelpManager.HelpRequestedEventHandler(this.HelpManager_HelpRequested);

			// Listen for preference value changes
			Preferences.ValuesChanged += new EventHandler(this.Preferences_ValuesChanged);
			// The scheme combo is filled only by this handler, so it shows nothing until
			// MacroManager raises MacrosChanged.
			MacroManager.MacrosChanged += new EventHandler(this.MacroManager_MacrosChanged);

			// Refresh our UI to reflect initial preference values
			this.RefreshMenuChecks();

			// Set the initial form state
			if (Preferences.Values.StartMaximised)
			{
				// Overrides the Maximized state set in InitializeComponent; FrmMain_Resize writes
				// the state back to preferences, so the next start repeats the last choice.
				this.WindowState = FormWindowState.Maximized;
			}
			else
			{
				this.WindowState = FormWindowState.Normal;
			}
		}

		/// <summary>
		/// Rebuilds the scheme combo from the current project's schemes and selects the active one;
		/// with no schemes it shows a single disabled placeholder entry.
		/// </summary>
		private void MacroManager_MacrosChanged(object sender, EventArgs e)
		{
			this._activeMacroSchemeCombo.Items.Clear();

			if (MacroManager.CurrentProjectMacroSchemes.Count > 0)
			{
				foreach (MacroScheme scheme in MacroManager.CurrentProjectMacroSchemes)
				{
					this._activeMacroSchemeCombo.Items.Add(scheme.Name);
				}

				// The items are name strings, so a selection takes effect only when the active
				// scheme value equals one of them; if the selection changes, the
				// SelectedIndexChanged handler runs and, with a project loaded, stores the name
				// and marks the project dirty.
				this._activeMacroSchemeCombo.SelectedItem = MacroManager.ActiveProjectMacroScheme;
				this._activeMacroSchemeCombo.Enabled = true;
				this._activeMacroSchemeLabel.Enabled = true;
			}
			else
			{
				this._activeMacroSchemeCombo.Items.Add("< NO SCHEMES >");
				// Setting the selection here raises _activeMacroScheme_SelectedIndexChanged, which
				// leaves the project alone while it has no schemes.
				this._activeMacroSchemeCombo.SelectedIndex = 0;
				this._activeMacroSchemeCombo.Enabled = false;
				this._activeMacroSchemeLabel.Enabled = false;
			}
		}

		/// <summary>
		/// Writes the chosen scheme name into the project's macro set, marks it dirty and makes the
		/// file list and macro editor re-resolve against the new scheme. The scheme-count test
		/// keeps the placeholder entry from ever being stored as a scheme name.
		/// </summary>
		private void _activeMacroScheme_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this._currentProject != null && MacroManager.CurrentProjectMacroSchemes.Count > 0)
			{
				// The "as" cast yields null when nothing is selected, and that null is what gets
				// stored.
				this._currentProject.MacroSet.ActiveSchemeName = this._activeMacroSchemeCombo.SelectedItem as String;

				this._isProjectDirty = true;
				this.UpdateUiStatus();

				this.peMain.FileEditor.RefreshResolvedFileList();
				this.peMain.MacroSetEditor.ActiveMacroSchemeChanged();
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Create a new project object with default settings
		/// </summary>
		/// <returns></returns>
		public static Project CreateNewProject()
		{
			// Returns a project filled with defaults; NewProject uses it, and OpenProject uses it
			// as a fallback when a file is missing or fails to load.
			Project project = new Project();

			// Build Settings
			project.BuildSettings.DeploymentPageFile = String.Empty;
			project.BuildSettings.DeploymentPageGenerationMode = DeploymentPageGenerationMode.None;
			project.BuildSettings.DeploymentPageOutputMode = DeploymentPageOutputMode.ManifestOutputDirectory;
			project.BuildSettings.DeploymentPageTemplate = "";
			project.BuildSettings.SigningCertificate = String.Empty;
			project.BuildSettings.SigningCertificatePwd = String.Empty;
			project.BuildSettings.SigningCertificateTimestamp = String.Empty;

			// General Information
			project.GeneralInformation.ApplicationName = "My Application";
			project.GeneralInformation.ApplicationVersion = new WildCardVersion(1, 0, 0, 0);
			project.GeneralInformation.AutoIncrementVersion = true;
			project.GeneralInformation.CompanyName = "My Company";
			// Both this URL and the output directory below embed the application-name macro string
			// from MacroManager rather than a literal name.
			project.GeneralInformation.DeploymentUrl = String.Format(@"http://localhost/{0}/{0}.application", MacroManager.GetMacroString(MacroManager.MACRO_APP_NAME));
			project.GeneralInformation.DepManToAppManPath = String.Empty;
			project.GeneralInformation.GenerateManifestNames = true;
			project.GeneralInformation.ManifestOutputDirectory = String.Format(@"C:\Inetpub\wwwroot\{0}", MacroManager.GetMacroString(MacroManager.MACRO_APP_NAME));
			project.GeneralInformation.SupportUrl = String.Empty;
			project.GeneralInformation.ErrorUrl = String.Empty;

			// Installation Settings
			project.InstallationSettings.BlockUrlActivation = false;
			project.InstallationSettings.InstallApplication = true;
			project.InstallationSettings.MinimumOSVersion = String.Empty;
			project.InstallationSettings.MinimumOSVersionUrl = String.Empty;
			project.InstallationSettings.TrustUrlParams = false;

			// Properties
			project.Properties.Culture = "neutral";
			project.Properties.Processor = "msil";
			project.Properties.UseDotDeployExt = true;
			project.Properties.UseRelativePaths = true;
			project.Properties.IgnoreWarnings = false;
			project.Properties.DetectProcessor = true;
			project.Properties.ReplaceMacrosInConfigFile = true;

			// Update Settings
			project.UpdateSettings.AlwaysCheckForUpdates = true;
			project.UpdateSettings.EnforceMinimumVersion = false;
			project.UpdateSettings.ForegroundUpdates = true;
			project.UpdateSettings.MinimumVersion = new WildCardVersion();
			// Interval 0 with the unit set to hours.
			project.UpdateSettings.UpdateInterval = 0;
			project.UpdateSettings.UpdateIntervalUnit = Microsoft.Build.Tasks.Deployment.ManifestUtilities.UpdateUnit.Hours;
			project.UpdateSettings.UpdatesEnabled = true;

			return project;
		}

		#endregion

		#region Event Handlers

		private void Preferences_ValuesChanged(object sender, EventArgs e)
		{
			// Refresh our UI to reflect new values
			this.RefreshMenuChecks();
		}

		#region Custom settings

		/// <summary>
		/// The context-help item is the only menu check tied to a preference; this runs at
		/// construction and on every Preferences.ValuesChanged.
		/// </summary>
		private void RefreshMenuChecks()
		{
			this.showContextHelpMenuItem.Checked = Preferences.Values.ShowHelpPanel;
		}

		#endregion

		/// <summary>
		/// HelpManager requests, including F1 from FrmMain_KeyDown, end here and are passed to
		/// WebSiteHelper.ContextHelp with the request's context.
		/// </summary>
		private void HelpManager_HelpRequested(object sender, HelpRequestedEventArgs e)
		{
			// Locate online URL
			WebSiteHelper.ContextHelp(e.HelpContext);
		}

		/// <summary>
		/// Any edit reported by the editor control marks the project dirty, and UpdateUiStatus adds
		/// the "*" to the title.
		/// </summary>
		private void peMain_ObjectChanged(object sender, EventArgs e)
		{
			_isProjectDirty = true;
			this.UpdateUiStatus();
		}

		/// <summary>
		/// Closing is cancelled when the user picks Cancel at the save prompt or the save fails;
		/// the recent list is written only when the close goes ahead.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Check for unsaved changes and we are not cancelling close
			if (!this.CloseProject())
			{
				e.Cancel = true;
			}
			else
			{
				// Save our recent files list
				this.SaveRecentFiles();
				base.OnClosing(e);
			}
		}

		#region Private Methods

		#region Recent Files

		/// <summary>
		/// Create our recent files list object and wire up the events.
		/// </summary>
		private void InitialiseRecentFiles()
		{
			// Create the recent file list object which will restore the previous session
			this._fileList = new RecentFileList(FileManager.GetSpecialFilename(SpecialFiles.RecentFiles), MAX_RECENT_FILE);

			// Create the menu item manager which takes care of managing the recent files list UI
			this._fileListMan = new RecentFileListMenuItemManager(this._fileList, this.recentProjectsMainMenuItem);

			// Wire up events
			this._fileListMan.FileClicked +=
				new FileClickedHandler(this._fileListMan_FileClicked);
		}

		/// <summary>
		/// A recent entry takes the same path as the Open dialog, including the unsaved-changes
		/// prompt and the missing-file message.
		/// </summary>
		private void _fileListMan_FileClicked(object sender, FileClickedHandlerEventArgs args)
		{
			// Try to open the double-clicked recent file
			this.OpenProject(args.Filename);
		}

		/// <summary>
		/// Save to file our recent files list.
		/// </summary>
		private void SaveRecentFiles()
		{
			// Try to ssave, but the file may be locked etc, not a big issue
			try
			{
				// Any failure is swallowed, so the list is simply not persisted for this session.
				this._fileList.Save();
			}
			catch
			{
				// Do nothing
			}
		}

		#endregion

		/// <summary>
		/// Initialise the images for controls and forms.
		/// </summary>
		private void InitialiseImages()
		{
			// Initialise main image repository
			Icons.Initialise();

			// Assign the entire images list to the toolstrip control
			this.tsMain.ImageList = Icons.Images;

			// Assign specific image indices for specific items
			this.tbBtnBuild.ImageIndex = Icons.BUILD_PROJECT;
			this.tbBtnNew.ImageIndex = Icons.NEW_PROJECT;
			this.tbBtnOpen.ImageIndex = Icons.OPEN_PROJECT;
			this.tbBtnSave.ImageIndex = Icons.SAVE_PROJECT;
			this.tbBtnValidate.ImageIndex = Icons.VALIDATE_PROJECT;

			// Assign specific imagesw for specific menu items
			this.newMainMenuItem.Image = Icons.GetImage(Icons.NEW_PROJECT);
			this.openMainMenuItem.Image = Icons.GetImage(Icons.OPEN_PROJECT);
			this.saveMainMenuItem.Image = Icons.GetImage(Icons.SAVE_PROJECT);
			this.exitMainMenuItem.Image = Icons.GetImage(Icons.EXIT);
			this.validateMainMenuItem.Image = Icons.GetImage(Icons.VALIDATE_PROJECT);
			this.buildMainMenuItem.Image = Icons.GetImage(Icons.BUILD_PROJECT);
		}
		#endregion

		/// <summary>
		/// Runs once at start: sets the size, checks the licence, then opens the launched file or
		/// follows the StartUpAction preference.
		/// </summary>
		private void FrmMain_Load(object sender, System.EventArgs e)
		{
			this.Height = 600;
			this.Width = 800;

			// Focus first control
			this.peMain.Select();

			//
			// Check evaluation mode
			//
			try
			{
				// When CheckLicence returns false the process ends at once with exit code 0. When
				// it throws, the exception is shown in a non-modal debug dialog and start-up
				// continues with _evaluationMode as the call left it.
				if (!Quamevan.CheckLicence(out _evaluationMode))
				{
					Environment.Exit(0);
				}
			}
			catch (Exception ex)
			{
				FrmDebugException dlg = new FrmDebugException(ex);
				dlg.Show(this);
			}

			// Work out the correct project file name
			if (_launchedProjectFile != null)
			{
				string projectFile = _launchedProjectFile;

				// Check for the old ".cmpuo" file extension and replace it with the project extension
				if (Path.GetExtension(_launchedProjectFile) == ".cmpuo")
				{
					string dirName = Path.GetDirectoryName(_launchedProjectFile);
					string fileName = Path.GetFileNameWithoutExtension(_launchedProjectFile);
					projectFile = Path.Combine(dirName, fileName + ".cmproj");
				}
				// Open the specified project
				this.OpenProject(projectFile);
			}
			else
			{
				// Decide what to do, if anything, when the form first starts
				switch (Preferences.Values.StartUpAction)
				{
					case StartUpAction.NewProject:
					{
						// Create a new project
						this.NewProject();
						break;
					}

					case StartUpAction.OpenMostRecentProject:
					{
						// Open the most recent project if one and one existed, otherwise create a new project
						if (this._fileList.Filenames.Length > 0)
						{
							// The first entry of the list is the one opened; an empty list falls
							// back to a new project.
							this.OpenProject(this._fileList.Filenames[0]);
						}
						else
						{
							this.NewProject();
						}

						break;
					}

					// Nothing is loaded, so _currentProject stays null until the user creates or
					// opens a project.
					case StartUpAction.Nothing:
						// Do nothing
						break;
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

		private void openOutputDirMainMenuItem_Click(object sender, System.EventArgs e)
		{
			this.OpenOutputDirectory();
		}

		private void openDepPageMainMenuItem_Click(object sender, System.EventArgs e)
		{
			this.OpenDeploymentPage();
		}

		/// <summary>
		/// Shared set-up for the open and save dialogs; it limits both to the project extension,
		/// and AddExtension appends it to typed names.
		/// </summary>
		private void InitialiseFileDialog(FileDialog dlg)
		{
			dlg.AddExtension = true;
			dlg.CheckPathExists = true;
			dlg.DefaultExt = ".cmproj";
			dlg.Filter = String.Format("ZaldaRo Projects (*{0})|*{0}", ".cmproj");
			dlg.RestoreDirectory = false;
			dlg.ShowHelp = true;
			dlg.SupportMultiDottedExtensions = true;
			dlg.ValidateNames = true;
		}

		/// <summary>
		/// On a successful close, the closing project's file is touched in the recent list; a
		/// never-saved project has no filename and is not recorded.
		/// </summary>
		private bool CloseProject()
		{
			bool result = DoCloseProject();

			// Potentially save the current project as a recent file
			if (result && this._currentProject != null)
			{
				if (!String.IsNullOrEmpty(this._currentProject.Filename))
				{
					this._fileList.TouchFile(this._currentProject.Filename);
				}
			}

			return result;
		}

		private bool DoCloseProject()
		{
			// A clean project closes without a prompt.
			if (!_isProjectDirty)
			{
				return true;
			}
			else
			{
				DialogResult result = MessageBox.Show(this, 
													"You have unsaved changes, would you like to save them?", "ZaldaRo - Project Editor", 
													MessageBoxButtons.YesNoCancel, 
													MessageBoxIcon.Exclamation, 
													MessageBoxDefaultButton.Button1);

				switch (result)
				{
					case DialogResult.Yes:
					{
						// The close succeeds only if the save does; cancelling Save As or a save
						// error keeps the project open.
						return this.SaveProject();
					}

					case DialogResult.No:
					{
						// The edits are given up, so a close that follows does not ask again.
						this._isProjectDirty = false;
						return true;
					}
					// Cancel, or closing the message box, refuses the close.
					default:
					{
						// Cancel, Abort, etc
						return false;
					}
				}
			}
		}

		/// <summary>
		/// If the user cancels at the save prompt, the current project stays as it is.
		/// </summary>
		private void NewProject()
		{
			// Close the current project - this prompts for unsaved changes
			if (this.CloseProject())
			{
				// Show an empty project
				this.ShowProject(CreateNewProject());
			}
		}

		/// <summary>
		/// The unsaved-changes prompt comes only after a file has been picked, through
		/// OpenProject(string); cancelling the dialog changes nothing.
		/// </summary>
		private void OpenProject()
		{
			using OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
			this.InitialiseFileDialog(dlg);
			dlg.CheckFileExists = true;
			dlg.Multiselect = false;
			dlg.ShowReadOnly = false;

			dlg.Title = "Select Project To Open";

			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				this.OpenProject(dlg.FileName);
			}
		}

		/// <summary>
		/// A missing file shows an error and keeps the loaded project, replacing nothing unless no
		/// project was loaded yet. A load failure happens after the old project is already closed,
		/// so a default project takes its place.
		/// </summary>
		private void OpenProject(string filename)
		{
			// Simple check for file existance
			if (!File.Exists(filename))
			{
				BrisaLinMessageBox.ShowError(string.Format("The project file {0} could not be found. Please check the path.", filename));

				// Try to create a new project
				if (this._currentProject == null)
				{
					this.ShowProject(CreateNewProject());
				}
			}
			else
			{
				// Guard the unsaved changes scenario
				if (this.CloseProject())
				{
					// Open the project and display it in the editor
					try
					{
						// ShowProject clears the dirty flag, so a freshly opened file shows no
						// "*".
						this.ShowProject(new Project(filename));
					}
					catch (Exception ex)
					{
						this.HandleException(ex, "There was an error loading the project. Please ensure you are loading a valid project. If the problem persists, please contact BrisaLin Software.");

						// Clear any state that may have persisted during the open
						this.ShowProject(CreateNewProject());
					}
				}
			}
		}

		/// <summary>
		/// Returns false when no project is loaded. A project with no filename goes through Save As.
		/// </summary>
		private bool SaveProject()
		{
			if (this._currentProject == null) return false;

			// Check whether we already have a filename to save the project to
			if (String.IsNullOrEmpty(this._currentProject.Filename))
			{
				// No filename, so we must do a "Save As"
				return this.SaveProjectAs();
			}
			else
			{
				// Use the existing filename
				return this.DoSaveProject(this._currentProject.Filename);
			}
		}

		/// <summary>
		/// Returns false when the dialog is cancelled. The extension test is case-sensitive, so
		/// "Demo" becomes "Demo.cmproj" and "Demo.CMPROJ" becomes "Demo.CMPROJ.cmproj".
		/// </summary>
		private bool SaveProjectAs()
		{
			using SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
			this.InitialiseFileDialog(dlg);
			dlg.Title = "Select Save Location";
			dlg.CreatePrompt = false;
			dlg.OverwritePrompt = true;

			System.Windows.Forms.DialogResult result = dlg.ShowDialog(this);

			switch (result)
			{
				case System.Windows.Forms.DialogResult.OK:
				{
					// Extract the filename
					string filename = dlg.FileName;

					// Make sure it has the right extension
					if (!filename.EndsWith(".cmproj"))
					{
						filename += ".cmproj";
					}

					// Save the file
					return this.DoSaveProject(filename);
				}
				default:
				{
					return false;
				}
			}
		}

		private bool CheckEvaluation()
		{
			if (_evaluationMode)
			{
				// Check for restrictions
				_evaluationMode = !FrmLicenseCheck.ShowRestrictions();				
			}

			return !_evaluationMode;
		}

		/// <summary>
		/// The editor must commit its pending values into the project before Save writes it. On
		/// success the file moves into the recent list and the dirty flag clears; on failure the
		/// exception is dumped and shown and the flag is left as it was. The title is refreshed
		/// either way.
		/// </summary>
		private bool DoSaveProject(string filename)
		{
			try
			{
				// Get the editor to commit its changes and save it
				this.peMain.SaveProject();
				this._currentProject.Save(filename);
				_fileList.TouchFile(filename);
				this._isProjectDirty = false;
				return true;
			}
			catch (System.Exception e)
			{
				this.HandleException(e, "There was an error saving the project. Please ensure you are saving to a valid filename and have enough available disk space. If the problem persists, please contact BrisaLin Software.");
				
				return false;
			}
			finally
			{
				this.UpdateUiStatus();
			}
		}

		/// <summary>
		/// Show the specified project in the editor
		/// </summary>
		/// <param name="project"></param>
		private void ShowProject(Project project)
		{
			// Show it
			this.peMain.LoadProject(project);

			// Register its macros with the global manager
			MacroManager.RegisterProjectMacros(project);

			// Remember it
			Project.CurrentProject = project;
			// The project is stored both in the static Project.CurrentProject and in this field.
			// The dirty flag always clears here, including when BuildProject re-shows the project
			// after re-saving it.
			this._currentProject = project;
			_isProjectDirty = false;

			// Update UI to reflect that this project is current
			this.UpdateUiStatus();
		}

		/// <summary>
		/// Exits only if the current project closes, so Cancel at the save prompt keeps the
		/// application running.
		/// </summary>
		private void Exit()
		{
			// Close current project
			if (this.CloseProject())
			{
				Application.Exit();
			}
		}

		/// <summary>
		/// The status shows "Building" and the end message starts as "Build failed", so an early
		/// return leaves that text. Saving first may open Save As, and cancelling it stops the
		/// build.
		/// </summary>
		private void BuildProject()
		{
			this.BeginTask("Building");
			string endMessage = "Build failed";

			try
			{
				// Ensure project is saved
				if (!this.SaveProject())
				{
					// Move to finally
					return;
				}

				// Build the project
				ProjectBuilder builder = new ProjectBuilder(
												this._currentProject, 
												Preferences.Values.OverwriteManifests,
												Preferences.Values.CreateMissingDirectories,
												Preferences.Values.ShowPublishPage,
												Preferences.Values.ShowOutputDirectory
												);

				// Build
				ValidationErrorCollection errors = new ValidationErrorCollection();
				// Set by Build. When true and the build succeeded, the project is saved again and
				// reloaded into the editor; otherwise only the user options are saved.
				bool reSave;
				builder.Build(errors, out reSave);

				// Process errors
				BuildResult result = this.ProcessErrors("Build", errors, ref endMessage);

				// Stop further processing if we cannot continue
				if (result != BuildResult.Success && result != BuildResult.SuccessWithWarnings)
				{
					// Failed and WarningsOnlyNotAllowed results stop here, so nothing is saved
					// after the build.
					return;
				}

				// Save the project again if required
				if (reSave)
				{
					this._currentProject.Save();
					this.ShowProject(this._currentProject);
				}
				else
				{
					// Commit user settings
					this._currentProject.SaveUserOptions();

					// Update UI
					this.UpdateUiStatus();
				}
			}
			catch (System.Exception e)
			{
				this.HandleException(e, "There were unexpected errors during the build process. If this problem persists, please contact BrisaLin Software.");
			}
			finally
			{
				this.EndTask(endMessage);
			}
		}

		/// <summary>
		/// Same save-first flow as BuildProject, but the builder gets false for the last two
		/// options and only Validate runs, with no save afterwards.
		/// </summary>
		private void ValidateProject()
		{
			this.BeginTask("Validating");
			string endMessage = "Validation failed";

			try
			{
				// Ensure project is saved
				if (!this.SaveProject())
				{
					// Move to finally
					return;
				}

				// Build the project
				ProjectBuilder builder = new ProjectBuilder(
												this._currentProject,
												Preferences.Values.OverwriteManifests,
												Preferences.Values.CreateMissingDirectories,
												false,
												false
												);

				// Validate
				ValidationErrorCollection errors = new ValidationErrorCollection();
				builder.Validate( errors );

				// Process errors
				this.ProcessErrors("Validation", errors, ref endMessage);
			}
			catch (System.Exception e)
			{
				this.HandleException(e, "There were unexpected errors during the validation process. If this problem persists, please contact BrisaLin Software.");
			}
			finally
			{
				this.EndTask(endMessage);
			}
		}

		/// <summary>
		/// Maps the builder's result to endMessage, used for the status bar, and message, used as
		/// the dialog heading; only WarningsOnlyNotAllowed uses different text for the two. Other
		/// results throw, and the caller's catch reports that as an unexpected error. Example: a
		/// build with two warnings and SuccessWithWarnings shows "Build succeeded (with warnings)",
		/// a blank line, "Warnings:" and two "-&gt; " lines, in an error box even though it
		/// succeeded.
		/// </summary>
		private BuildResult ProcessErrors(string task, ValidationErrorCollection errors, ref string endMessage)
		{
			string message;

			// Work out build result and the message to display, which may differ from the end message
			BuildResult result = this._currentProject.GetBuildResult(errors);
			switch (result)
			{
				case BuildResult.Success:
				{
					endMessage = string.Format("{0} succeeded", task);
					message = endMessage;
					break;
				}
				case BuildResult.SuccessWithWarnings:
				{
					endMessage = string.Format("{0} succeeded (with warnings)", task);
					message = endMessage;
					break;
				}
				case BuildResult.WarningsOnlyNotAllowed:
				{
					endMessage = string.Format("{0} failed (warnings only)", task);
					message = string.Format("{0} failed (warnings only). You can ignore warnings by changing the setting in the project properties", task);
					break;
				}
				case BuildResult.Failed:
				{
					endMessage = string.Format("{0} failed", task);
					message = endMessage;
					break;
				}
				default:
				{
					throw new NotSupportedException("BuildResult not supported yet!");
				}
			}
			
			// Output the errors if there are any
			if (errors.Count > 0)
			{
				System.Text.StringBuilder builder =
					new System.Text.StringBuilder(message + "\n\n");

				// Display warnings
				if (errors.Warnings.Count > 0)
				{
					builder.AppendLine("Warnings:");
					foreach (ValidationError error in errors.Warnings)
					{
						builder.AppendLine(String.Format("-> {0}", error.Message));
					}
					builder.AppendLine();
				}

				// Display errors
				if (errors.Errors.Count > 0)
				{
					builder.AppendLine("Errors:");
					foreach (ValidationError error in errors.Errors)
					{
						builder.AppendLine(String.Format("-> {0}", error.Message));
					}
					builder.AppendLine();
				}

				// Show them all
				BrisaLinMessageBox.ShowError(builder.ToString());
			}

			return result;
		}

		/// <summary>
		/// Writes the exception to the debug dump file before showing the user the given message.
		/// </summary>
		private void HandleException(Exception e, string errorMessage)
		{
			// dump to file for debugging
			DumpException(e, errorMessage);

			// display main user message
			BrisaLinMessageBox.ShowError(errorMessage);
		}

		/// <summary>
		/// Static so the static Application_ThreadException can use it.
		/// </summary>
		private static void DumpException(Exception e, string message)
		{
			ExceptionDump.Dump(
				e,
				message,
				FileManager.GetSpecialFilename(SpecialFiles.DebugDump));
		}

		#region UI

		/// <summary>
		/// Public and static so it can be hooked up as a thread-exception handler; it dumps the
		/// exception, shows a modal handler form and then exits the application.
		/// </summary>
		public static void Application_ThreadException( object sender , System.Threading.ThreadExceptionEventArgs e )
		{
			DumpException(e.Exception, "Application_ThreadException");
			ExceptionHandlerForm handlerForm = new ExceptionHandlerForm();
			handlerForm.ShowDialog();

			Application.Exit();
		}

		/// <summary>
		/// Pairs with EndTask; callers put EndTask in a finally block so the wait cursor is always
		/// reset.
		/// </summary>
		private void BeginTask(string message)
		{
			// Update the status to notify the user how much progress has been made
			this.sbField.Text = message;

			// Show the wait cursor until EndTask() is called
			this.Cursor = Cursors.WaitCursor;
		}

		private void EndTask(string message)
		{
			// Update the status to notify the user how much progress has been made
			this.sbField.Text = message;

			// Finally must re-set the wait cursor
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Refreshes the title, the status text and the enabled state of the activation and
		/// last-output menu items from the current project and evaluation state.
		/// </summary>
		private void UpdateUiStatus()
		{
			// Update menus and controls
			this.activateNowMenuItem.Enabled = _evaluationMode;
			this.buyActivationCodeMenuItem.Enabled = _evaluationMode;
			bool useHasEdittedProject = true;
			string currentFileName = "New Project";
			if (this._currentProject != null)
			{
				// Work out whether to add a "*" to the end
				useHasEdittedProject = this._isProjectDirty || string.IsNullOrEmpty(this._currentProject.Filename);

				// Updaet the status line with the current project information
				if (!string.IsNullOrEmpty(this._currentProject.Filename))
				{
					currentFileName = Path.GetFileName(this._currentProject.Filename);
				}

				// Enabled only when the project's user options hold a non-empty last deployment
				// page path; the next line applies the same test to the last output directory.
				this.openDepPageMainMenuItem.Enabled = (this._currentProject.UserOptions.LastDeploymentPage != null && this._currentProject.UserOptions.LastDeploymentPage.Length > 0)? true : false;
				this.openOutputDirMainMenuItem.Enabled = (this._currentProject.UserOptions.LastOutputDirectory != null && this._currentProject.UserOptions.LastOutputDirectory.Length > 0)? true : false;
			}
			else
			{
				this.openDepPageMainMenuItem.Enabled = false;
				this.openOutputDirMainMenuItem.Enabled = false;
			}

			// A clean, named project leaves the status text as it is, so a message such as a build
			// result stays visible.
			if (useHasEdittedProject)
			{
				this.sbField.Text = "Ready";
			}
			// Title layout is product name, evaluation suffix, then file name and dirty marker in
			// brackets. For example, an unsaved edit of Demo.cmproj in evaluation mode shows
			// "ZaldaRo - EvaluationMode [Demo.cmproj*]".
			this.Text = String.Format("{0}{3} [{1}{2}]", "ZaldaRo", currentFileName, useHasEdittedProject ? "*" : String.Empty,  _evaluationMode ? " - EvaluationMode" : String.Empty);
		}

		private void ShowAbout()
		{
			using DlgAbout dlg = new DlgAbout();
			dlg.ShowDialog(this);
		}

		private void preferencesMainMenuItem_Click(object sender, EventArgs e)
		{
			using DlgPreferences dlg = new DlgPreferences();

			// Cancel leaves the resolved file list as it is.
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				// Preferences may change file list statuses, so update the file links
				this.peMain.FileEditor.RefreshResolvedFileList();
			}
		}

		/// <summary>
		/// Does nothing when no project is loaded. The dirty flag is set only when the dialog reports an edit.
		/// </summary>
		private void propertiesMainMenuItem_Click(object sender, EventArgs e)
		{
			if (this._currentProject == null) return;

			// Edits go to the live Properties object, and ObjectEdited below decides whether the
			// project becomes dirty.
			ProjectPropertiesEditor propEditor = new ProjectPropertiesEditor();
			using UiMapperForm dlg = new UiMapperForm(propEditor, "Project Properties");

			// Load project properties into form
			propEditor.LoadObject(this._currentProject.Properties);

			// Show the form
			dlg.ShowDialog(this);

			// Did user edit?
			if (dlg.ObjectEdited)
			{
				_isProjectDirty = true;
				this.UpdateUiStatus();

				// Refresh resolved status in case project now resolves
				this.peMain.FileEditor.RefreshResolvedFileList();
			}
		}

		#endregion 

		#region Menu Items/Toolstrip

		/// <summary>
		/// ActivateNow updates _evaluationMode through ref; the title and menus are redrawn only
		/// when it returns true.
		/// </summary>
		private void activateNowMenuItem_Click(object sender, EventArgs e)
		{
			// Activate our product
			if (Quamevan.ActivateNow(ref _evaluationMode, true))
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
			// Flips the preference and saves it to disk at once.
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

		/// <summary>
		/// F1 reaches this handler from any child control because KeyPreview is set in
		/// InitializeComponent.
		/// </summary>
		private void FrmMain_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.F1:
				{
					// Request help
					HelpManager.RequestHelp(peMain.CurrentHelpContext);
					break;
				}
			}
		}

		/// <summary>
		/// Every resize, including dragging the border, writes the maximised flag and saves
		/// preferences.
		/// </summary>
		private void FrmMain_Resize(object sender, EventArgs e)
		{
			// Update UI to indicate if form was maximised
			Preferences.Values.StartMaximised = (this.WindowState == FormWindowState.Maximized);
			Preferences.Instance.Save();
		}

		/// <summary>
		/// With no project or no recorded folder it returns silently; a recorded folder that no
		/// longer exists produces a warning; otherwise the path is passed to Process.Start.
		/// </summary>
		private void OpenOutputDirectory()
		{
			// Check we have a project and a legit last output dir
			if (this._currentProject == null || 
				this._currentProject.UserOptions.LastOutputDirectory == null || 
				this._currentProject.UserOptions.LastOutputDirectory.Length == 0)
			{
				return;
			}

			// Check the output dir exists
			if (!Directory.Exists(this._currentProject.UserOptions.LastOutputDirectory))
			{
				BrisaLinMessageBox.ShowWarning(
					string.Format("Last output directory '{0}' no longer exists",
					                 this._currentProject.UserOptions.LastOutputDirectory));
				return;
			}

			// If we get this far, then ... OPEN
			System.Diagnostics.Process.Start(this._currentProject.UserOptions.LastOutputDirectory);
		}

		/// <summary>
		/// Same checks as OpenOutputDirectory, but it uses File.Exists because the recorded value
		/// is a file path.
		/// </summary>
		private void OpenDeploymentPage()
		{
			// Check we have a project and a legit last dep page
			if (this._currentProject == null || 
				this._currentProject.UserOptions.LastDeploymentPage == null || 
				this._currentProject.UserOptions.LastDeploymentPage.Length == 0)
			{
				return;
			}

			// Check the deployment page exists
			if (!File.Exists(this._currentProject.UserOptions.LastDeploymentPage))
			{
				BrisaLinMessageBox.ShowWarning(
					string.Format("Last deployment page '{0}' no longer exists",
					                 this._currentProject.UserOptions.LastDeploymentPage));
				return;
			}

			// If we get this far, then ... OPEN
			System.Diagnostics.Process.Start(this._currentProject.UserOptions.LastDeploymentPage);
		}
		#endregion 

		#endregion
	}
}
#endregion
