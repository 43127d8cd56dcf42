/*
 * Edits a project's general settings: the company name, the product and display names, the
 * deployment, support and error URLs, and the version options. The constructor builds the controls
 * and sets up the mapper. InitialiseMaps pairs each control with a named property of the edited
 * object. RefreshControlStatus works out which version controls are enabled. It runs after an
 * object loads and whenever either version check box changes.
 */
using ZaldaRo.Presentation.Forms;
using System;
using System.Windows.Forms;

namespace ZaldaRo.Presentation {
   /// <summary>
   /// General project information user interface.
   /// </summary>
   public class GeneralInformationEditor : ProjectNodeEditor {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;
      private Label lblCompanyName;
      private MacroTextBox txtCompanyName;
      private MacroTextBox txtApplicationName;
      private Label lblApplicationName;
      private MacroTextBox txtSupportUrl;
      private Label lblSupportUrl;
      private CheckBox chkIncrementBuild;
      private Label lblVersion;
      private VersionEditor veProductVersion;
      private GroupHeader _applicationGroupHeader;
      private GroupHeader _publisherGroupHeader;
      private Label label3;
      private MacroTextBox txtDeploymentUrl;
      private MacroTextBox _errorUrlTextBox;
      private Label _errorUrlLabel;
      private CheckBox chkUseExeVersion;
      private MacroTextBox txtProductName;
      private Label lblProductName;

      /// <summary>
      /// Constructor.
      /// </summary>
      public GeneralInformationEditor() {
         // The controls are created first, because InitialiseMaps reads these fields and they stay
         // null until InitializeComponent assigns them.
         this.InitializeComponent();
         this.InitialiseMapper();
         // Loading an object can change the check box states, so the enabled states are worked out
         // again after every load.
         this.ObjectLoaded += GeneralInformationEditor_ObjectLoaded;
      }

      private void GeneralInformationEditor_ObjectLoaded(object sender, EventArgs e) {
         this.RefreshControlStatus();
      }

      /// <summary>
      /// Returns the mapper name.
      /// </summary>
      /// <returns></returns>
      protected override string GetMapperName() {
         return "GeneralSettingsEditor";
      }

      /// <summary>
      /// Gets the display name for this editor.
      /// </summary>
      public override string DisplayName {
         get { return "General"; }
      }

      /// <summary>
      /// Gets the summary information for the group.
      /// </summary>
      public override string Summary {
         get {
            return
"Enter basic information about your product and company on this page.\nThe names you enter here will appear throughout the ClickOnce dialogs during download and installation as well as on the start menu, shortcuts and Add/Remove Programs dialog.";
         }
      }

      /// <summary>
      /// This method should add the maps for the controls.
      /// </summary>
      /// <param name="maps">The mapping collection.</param>
      protected override void InitialiseMaps(ObjectUiMapCollection maps) {
         // Each map pairs a property name, as a string, with the control that edits it.
         // ApplicationVersion goes to the version editor as a whole object rather than as text.
         maps.Add(new ObjectUiTextBoxMap("CompanyName", this.txtCompanyName));
         maps.Add(new ObjectUiTextBoxMap("ApplicationName", this.txtApplicationName));
         maps.Add(new ObjectUiTextBoxMap("ProductName", this.txtProductName));
         maps.Add(new ObjectUiTextBoxMap("DeploymentUrl", this.txtDeploymentUrl));
         maps.Add(new ObjectUiTextBoxMap("SupportUrl", this.txtSupportUrl));
         maps.Add(new ObjectUiTextBoxMap("ErrorUrl", _errorUrlTextBox));
         maps.Add(new ObjectUiCheckBoxMap("AutoIncrementVersion", this.chkIncrementBuild));
         maps.Add(new ObjectUiCheckBoxMap("AutoDetectMainExeVersion", this.chkUseExeVersion));
         maps.Add(new ObjectUiObjectMap("ApplicationVersion", this.veProductVersion));
      }

      private void chkIncrementBuild_CheckedChanged(object sender, System.EventArgs e) {
         this.RefreshControlStatus();
      }

      private void chkUseExeVersion_CheckedChanged(object sender, EventArgs e) {
         // Detecting the version from the exe and auto-incrementing are exclusive. Checking the
         // exe box clears the increment box, which raises that box's own handler and a refresh
         // before the one below. Unchecking the exe box leaves the increment box as it was.
         if (this.chkUseExeVersion.Checked) {
            this.chkIncrementBuild.Checked = false;
         }

         this.RefreshControlStatus();
      }

      /// <summary>
      /// Refreshes the control status.
      /// </summary>
      private void RefreshControlStatus() {
         // With the exe box checked, the increment box and the whole version editor are disabled.
         // With only the increment box checked, just the revision field is locked, and the rest of
         // the version stays editable.
         this.veProductVersion.RevisionEnabled = !this.chkIncrementBuild.Checked;

         this.chkIncrementBuild.Enabled = !this.chkUseExeVersion.Checked;
         this.veProductVersion.Enabled = !this.chkUseExeVersion.Checked;
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing) {
         // The components container is only disposed on an explicit dispose. It stays null unless
         // something assigns it.
         if (disposing) {
            if (this.components != null) {
               this.components.Dispose();
            }
         }

         base.Dispose(disposing);
      }

      #region Component Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
         this.lblCompanyName = new System.Windows.Forms.Label();
         this.txtCompanyName = new MacroTextBox();
         this.txtApplicationName = new MacroTextBox();
         this.lblApplicationName = new System.Windows.Forms.Label();
         this.txtSupportUrl = new MacroTextBox();
         this.lblSupportUrl = new System.Windows.Forms.Label();
         this.veProductVersion = new VersionEditor();
         this.chkIncrementBuild = new System.Windows.Forms.CheckBox();
         this.lblVersion = new System.Windows.Forms.Label();
         this._applicationGroupHeader = new GroupHeader();
         this._publisherGroupHeader = new GroupHeader();
         this.label3 = new System.Windows.Forms.Label();
         this.txtDeploymentUrl = new MacroTextBox();
         this._errorUrlTextBox = new MacroTextBox();
         this._errorUrlLabel = new System.Windows.Forms.Label();
         this.chkUseExeVersion = new System.Windows.Forms.CheckBox();
         this.txtProductName = new MacroTextBox();
         this.lblProductName = new System.Windows.Forms.Label();
         this.SuspendLayout();
         // 
         // lblCompanyName
         // 
         this.lblCompanyName.AutoSize = true;
         this.lblCompanyName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.lblCompanyName.Location = new System.Drawing.Point(3, 302);
         this.lblCompanyName.Name = "lblCompanyName";
         this.lblCompanyName.Size = new System.Drawing.Size(35, 13);
         this.lblCompanyName.TabIndex = 9;
         this.lblCompanyName.Text = "Name";
         // 
         // txtCompanyName
         // 
         this.txtCompanyName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.txtCompanyName.Location = new System.Drawing.Point(6, 318);
         this.txtCompanyName.Mandatory = false;
         this.txtCompanyName.MaxLength = 200;
         this.txtCompanyName.Name = "txtCompanyName";
         this.txtCompanyName.Size = new System.Drawing.Size(651, 20);
         this.txtCompanyName.TabIndex = 10;
         this.txtCompanyName.UserDefinedMacrosOnly = true;
         // 
         // txtApplicationName
         // 
         this.txtApplicationName.BackColor = System.Drawing.SystemColors.Info;
         this.txtApplicationName.Location = new System.Drawing.Point(6, 45);
         this.txtApplicationName.Mandatory = true;
         this.txtApplicationName.MaxLength = 200;
         this.txtApplicationName.Name = "txtApplicationName";
         this.txtApplicationName.Size = new System.Drawing.Size(314, 20);
         this.txtApplicationName.TabIndex = 2;
         this.txtApplicationName.UserDefinedMacrosOnly = true;
         // 
         // lblApplicationName
         // 
         this.lblApplicationName.AutoSize = true;
         this.lblApplicationName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.lblApplicationName.Location = new System.Drawing.Point(3, 29);
         this.lblApplicationName.Name = "lblApplicationName";
         this.lblApplicationName.Size = new System.Drawing.Size(118, 13);
         this.lblApplicationName.TabIndex = 1;
         this.lblApplicationName.Text = "Product Name (Identity)";
         // 
         // txtSupportUrl
         // 
         this.txtSupportUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.txtSupportUrl.Location = new System.Drawing.Point(6, 366);
         this.txtSupportUrl.Mandatory = false;
         this.txtSupportUrl.MaxLength = 500;
         this.txtSupportUrl.Name = "txtSupportUrl";
         this.txtSupportUrl.Size = new System.Drawing.Size(651, 20);
         this.txtSupportUrl.TabIndex = 12;
         this.txtSupportUrl.UserDefinedMacrosOnly = false;
         // 
         // lblSupportUrl
         // 
         this.lblSupportUrl.AutoSize = true;
         this.lblSupportUrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.lblSupportUrl.Location = new System.Drawing.Point(3, 350);
         this.lblSupportUrl.Name = "lblSupportUrl";
         this.lblSupportUrl.Size = new System.Drawing.Size(98, 13);
         this.lblSupportUrl.TabIndex = 11;
         this.lblSupportUrl.Text = "Support Web Page";
         // 
         // veProductVersion
         // 
         this.veProductVersion.AllowRevisionWildChars = false;
         this.veProductVersion.Location = new System.Drawing.Point(6, 184);
         this.veProductVersion.Name = "veProductVersion";
         this.veProductVersion.RevisionEnabled = true;
         this.veProductVersion.Size = new System.Drawing.Size(219, 20);
         this.veProductVersion.TabIndex = 4;
         // 
         // chkIncrementBuild
         // 
         this.chkIncrementBuild.AutoSize = true;
         this.chkIncrementBuild.Location = new System.Drawing.Point(6, 161);
         this.chkIncrementBuild.Name = "chkIncrementBuild";
         this.chkIncrementBuild.Size = new System.Drawing.Size(214, 17);
         this.chkIncrementBuild.TabIndex = 5;
         this.chkIncrementBuild.Text = "Increment revision number automatically";
         this.chkIncrementBuild.UseVisualStyleBackColor = true;
         this.chkIncrementBuild.CheckedChanged += new System.EventHandler(this.chkIncrementBuild_CheckedChanged);
         // 
         // lblVersion
         // 
         this.lblVersion.AutoSize = true;
         this.lblVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.lblVersion.Location = new System.Drawing.Point(3, 122);
         this.lblVersion.Name = "lblVersion";
         this.lblVersion.Size = new System.Drawing.Size(42, 13);
         this.lblVersion.TabIndex = 3;
         this.lblVersion.Text = "Version";
         // 
         // _applicationGroupHeader
         // 
         this._applicationGroupHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this._applicationGroupHeader.Location = new System.Drawing.Point(0, 0);
         this._applicationGroupHeader.Name = "_applicationGroupHeader";
         this._applicationGroupHeader.Size = new System.Drawing.Size(670, 26);
         this._applicationGroupHeader.TabIndex = 0;
         this._applicationGroupHeader.TabStop = false;
         this._applicationGroupHeader.Text = "Application";
         // 
         // _publisherGroupHeader
         // 
         this._publisherGroupHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this._publisherGroupHeader.Location = new System.Drawing.Point(0, 273);
         this._publisherGroupHeader.Name = "_publisherGroupHeader";
         this._publisherGroupHeader.Size = new System.Drawing.Size(670, 26);
         this._publisherGroupHeader.TabIndex = 8;
         this._publisherGroupHeader.TabStop = false;
         this._publisherGroupHeader.Text = "Publisher";
         // 
         // label3
         // 
         this.label3.AutoSize = true;
         this.label3.Location = new System.Drawing.Point(3, 217);
         this.label3.Name = "label3";
         this.label3.Size = new System.Drawing.Size(363, 13);
         this.label3.TabIndex = 6;
         this.label3.Text = "Installation Path (URL or UNC path from which users will launch application)";
         // 
         // txtDeploymentUrl
         // 
         this.txtDeploymentUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.txtDeploymentUrl.BackColor = System.Drawing.SystemColors.Info;
         this.txtDeploymentUrl.Location = new System.Drawing.Point(6, 233);
         this.txtDeploymentUrl.Mandatory = true;
         this.txtDeploymentUrl.MaxLength = 500;
         this.txtDeploymentUrl.Name = "txtDeploymentUrl";
         this.txtDeploymentUrl.Size = new System.Drawing.Size(651, 20);
         this.txtDeploymentUrl.TabIndex = 7;
         this.txtDeploymentUrl.UserDefinedMacrosOnly = false;
         // 
         // _errorUrlTextBox
         // 
         this._errorUrlTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this._errorUrlTextBox.Location = new System.Drawing.Point(6, 414);
         this._errorUrlTextBox.Mandatory = false;
         this._errorUrlTextBox.MaxLength = 500;
         this._errorUrlTextBox.Name = "_errorUrlTextBox";
         this._errorUrlTextBox.Size = new System.Drawing.Size(651, 20);
         this._errorUrlTextBox.TabIndex = 14;
         this._errorUrlTextBox.UserDefinedMacrosOnly = false;
         // 
         // _errorUrlLabel
         // 
         this._errorUrlLabel.AutoSize = true;
         this._errorUrlLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this._errorUrlLabel.Location = new System.Drawing.Point(3, 398);
         this._errorUrlLabel.Name = "_errorUrlLabel";
         this._errorUrlLabel.Size = new System.Drawing.Size(136, 13);
         this._errorUrlLabel.TabIndex = 13;
         this._errorUrlLabel.Text = "Installation Error Web Page";
         // 
         // chkUseExeVersion
         // 
         this.chkUseExeVersion.AutoSize = true;
         this.chkUseExeVersion.Location = new System.Drawing.Point(6, 138);
         this.chkUseExeVersion.Name = "chkUseExeVersion";
         this.chkUseExeVersion.Size = new System.Drawing.Size(314, 17);
         this.chkUseExeVersion.TabIndex = 15;
         this.chkUseExeVersion.Text = "Detect version number from main application exe at build time";
         this.chkUseExeVersion.UseVisualStyleBackColor = true;
         this.chkUseExeVersion.CheckedChanged += new System.EventHandler(this.chkUseExeVersion_CheckedChanged);
         // 
         // txtProductName
         // 
         this.txtProductName.BackColor = System.Drawing.SystemColors.Info;
         this.txtProductName.Location = new System.Drawing.Point(6, 91);
         this.txtProductName.Mandatory = true;
         this.txtProductName.MaxLength = 200;
         this.txtProductName.Name = "txtProductName";
         this.txtProductName.Size = new System.Drawing.Size(314, 20);
         this.txtProductName.TabIndex = 17;
         this.txtProductName.UserDefinedMacrosOnly = true;
         // 
         // lblProductName
         // 
         this.lblProductName.AutoSize = true;
         this.lblProductName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.lblProductName.Location = new System.Drawing.Point(3, 75);
         this.lblProductName.Name = "lblProductName";
         this.lblProductName.Size = new System.Drawing.Size(239, 13);
         this.lblProductName.TabIndex = 16;
         this.lblProductName.Text = "Display Name (leave blank to use Product Name)";
         // 
         // GeneralInformationEditor
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.txtProductName);
         this.Controls.Add(this.lblProductName);
         this.Controls.Add(this.chkUseExeVersion);
         this.Controls.Add(this._errorUrlTextBox);
         this.Controls.Add(this._errorUrlLabel);
         this.Controls.Add(this.label3);
         this.Controls.Add(this.txtDeploymentUrl);
         this.Controls.Add(this._publisherGroupHeader);
         this.Controls.Add(this._applicationGroupHeader);
         this.Controls.Add(this.veProductVersion);
         this.Controls.Add(this.chkIncrementBuild);
         this.Controls.Add(this.txtSupportUrl);
         this.Controls.Add(this.lblVersion);
         this.Controls.Add(this.lblSupportUrl);
         this.Controls.Add(this.lblCompanyName);
         this.Controls.Add(this.txtApplicationName);
         this.Controls.Add(this.txtCompanyName);
         this.Controls.Add(this.lblApplicationName);
         this.Name = "GeneralInformationEditor";
         this.Size = new System.Drawing.Size(670, 455);
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      #endregion
   }
}
