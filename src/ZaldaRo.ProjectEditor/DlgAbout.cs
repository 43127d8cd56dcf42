/*
 * Shows a fixed-size About dialog with static labels, an icon and two links, then fills a
 * read-only text box with the activation code from Quamevan. One link starts a process for a web
 * address, and the other hands off to WebSiteHelper.ContactSupport. The OK button is both the
 * accept and the cancel button, so Enter and Escape both close the dialog with an OK result.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZaldaRo.ProjectEditor
{
    /// <summary>
    ///  This dialog displays information about the application, such
    ///  as version number and copyright text.
    /// </summary>
    public class DlgAbout : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label _copyrightLabel;
        private Label _allRightsReservedLabel;
        private Button _okButton;
        private LinkLabel _brisaLinLink;
        private LinkLabel _supportSiteLinkLabel;
        private Label _zaldaRo;
        private Label _welcomeLabel;
        private PictureBox _iconPictureBox;
        private Panel _footerLinePanel;
        private Label _versionLabel;
        private Label _supportSiteLabel;
        private Label _activationCodeLabel;
        private Label _version;
        private TextBox _activationCode;

        /// <summary>
        ///  Constructs an instance of a dialog box used to display information
        ///  about the application.
        /// </summary>
        public DlgAbout()
        {
            InitializeComponent();
            // This must run after InitializeComponent, which creates _activationCode. It replaces
            // the designer's placeholder text, and the evaluation flag appends " (evaluation)" to
            // the code.
            string activationCode = Quamevan.GetActivationCode(out bool evaluation);
            _activationCode.Text = activationCode;
            if (evaluation)
                _activationCode.Text += " (evaluation)";
        }

        void brisaLin_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.redskysoftware.example");
        }

        void supportSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            WebSiteHelper.ContactSupport();
        }

        /// <summary>
        ///  Override to dispose of required resources.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Components are released only on an explicit Dispose, not from the finalizer path.
            if ( disposing && (components != null) )
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Designer code!

        /// <summary>
        ///  Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgAbout));
            _copyrightLabel = new Label();
            _allRightsReservedLabel = new Label();
            _okButton = new Button();
            _brisaLinLink = new LinkLabel();
            _supportSiteLinkLabel = new LinkLabel();
            _zaldaRo = new Label();
            _welcomeLabel = new Label();
            _iconPictureBox = new PictureBox();
            _footerLinePanel = new Panel();
            _versionLabel = new Label();
            _supportSiteLabel = new Label();
            _activationCodeLabel = new Label();
            _version = new Label();
            _activationCode = new TextBox();
            ((System.ComponentModel.ISupportInitialize)(this._iconPictureBox)).BeginInit();
            this.SuspendLayout();
            //
            // _copyrightLabel
            //
            _copyrightLabel.AutoSize = true;
            _copyrightLabel.Location = new System.Drawing.Point(141, 187);
            _copyrightLabel.Name = "_copyrightLabel";
            _copyrightLabel.Size = new System.Drawing.Size(232, 15);
            _copyrightLabel.TabIndex = 8;
            _copyrightLabel.Text = "Copyright © 2015 BrisaLin Software";
            //
            // _allRightsReservedLabel
            //
            _allRightsReservedLabel.AutoSize = true;
            _allRightsReservedLabel.Location = new System.Drawing.Point(193, 205);
            _allRightsReservedLabel.Name = "_allRightsReservedLabel";
            _allRightsReservedLabel.Size = new System.Drawing.Size(103, 15);
            _allRightsReservedLabel.TabIndex = 9;
            _allRightsReservedLabel.Text = "All rights reserved";
            //
            // _okButton
            //
            _okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _okButton.DialogResult = DialogResult.OK;
            _okButton.Location = new System.Drawing.Point(396, 277);
            _okButton.Name = "_okButton";
            _okButton.Size = new System.Drawing.Size(75, 23);
            _okButton.TabIndex = 11;
            _okButton.Text = "OK";
            _okButton.UseVisualStyleBackColor = true;
            //
            // _brisaLinLink
            //
            _brisaLinLink.AutoSize = true;
            _brisaLinLink.Location = new System.Drawing.Point(174, 223);
            _brisaLinLink.Name = "_brisaLinLink";
            _brisaLinLink.Size = new System.Drawing.Size(145, 15);
            _brisaLinLink.TabIndex = 10;
            _brisaLinLink.TabStop = true;
            _brisaLinLink.Text = "www.redskysoftware.example";
            _brisaLinLink.LinkClicked += new LinkLabelLinkClickedEventHandler(brisaLin_LinkClicked);
            //
            // _supportSiteLinkLabel
            //
            _supportSiteLinkLabel.AutoSize = true;
            _supportSiteLinkLabel.Location = new System.Drawing.Point(187, 142);
            _supportSiteLinkLabel.Name = "_supportSiteLinkLabel";
            _supportSiteLinkLabel.Size = new System.Drawing.Size(236, 15);
            _supportSiteLinkLabel.TabIndex = 7;
            _supportSiteLinkLabel.TabStop = true;
            _supportSiteLinkLabel.Text = "www.zaldaro.example/support/main.php";
            _supportSiteLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(supportSite_LinkClicked);
            //
            // _zaldaRo
            //
            _zaldaRo.Font = new System.Drawing.Font("Verdana", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _zaldaRo.Location = new System.Drawing.Point(82, 12);
            _zaldaRo.Name = "_zaldaRo";
            _zaldaRo.Size = new System.Drawing.Size(146, 23);
            _zaldaRo.TabIndex = 0;
            _zaldaRo.Text = "ZaldaRo";
            //
            // _welcomeLabel
            //
            _welcomeLabel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
						| AnchorStyles.Right)));
            _welcomeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _welcomeLabel.Location = new System.Drawing.Point(82, 35);
            _welcomeLabel.Name = "_welcomeLabel";
            _welcomeLabel.Size = new System.Drawing.Size(389, 41);
            _welcomeLabel.TabIndex = 1;
            _welcomeLabel.Text = "Thank you for choosing ZaldaRo, the ClickOnce manifest builder for .Net develo" +
                "pers.";
            //
            // _iconPictureBox
            //
            _iconPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("_iconPictureBox.Image")));
            _iconPictureBox.Location = new System.Drawing.Point(12, 12);
            _iconPictureBox.Name = "_iconPictureBox";
            _iconPictureBox.Size = new System.Drawing.Size(64, 64);
            _iconPictureBox.TabIndex = 6;
            _iconPictureBox.TabStop = false;
            //
            // _footerLinePanel
            //
            _footerLinePanel.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
						| AnchorStyles.Right)));
            _footerLinePanel.BorderStyle = BorderStyle.FixedSingle;
            _footerLinePanel.Location = new System.Drawing.Point(12, 268);
            _footerLinePanel.Name = "_footerLinePanel";
            _footerLinePanel.Size = new System.Drawing.Size(459, 1);
            _footerLinePanel.TabIndex = 9;
            //
            // _versionLabel
            //
            _versionLabel.AutoSize = true;
            _versionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _versionLabel.Location = new System.Drawing.Point(120, 92);
            _versionLabel.Name = "_versionLabel";
            _versionLabel.Size = new System.Drawing.Size(61, 16);
            _versionLabel.TabIndex = 2;
            _versionLabel.Text = "Version";
            //
            // _supportSiteLabel
            //
            _supportSiteLabel.AutoSize = true;
            _supportSiteLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _supportSiteLabel.Location = new System.Drawing.Point(59, 142);
            _supportSiteLabel.Name = "_supportSiteLabel";
            _supportSiteLabel.Size = new System.Drawing.Size(122, 16);
            _supportSiteLabel.TabIndex = 6;
            _supportSiteLabel.Text = "Contact Support ";
            //
            // _activationCodeLabel
            //
            _activationCodeLabel.AutoSize = true;
            _activationCodeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _activationCodeLabel.Location = new System.Drawing.Point(64, 117);
            _activationCodeLabel.Name = "_activationCodeLabel";
            _activationCodeLabel.Size = new System.Drawing.Size(117, 16);
            _activationCodeLabel.TabIndex = 4;
            _activationCodeLabel.Text = "Activation Code";
            //
            // _version
            //
            _version.AutoSize = true;
            _version.Location = new System.Drawing.Point(187, 92);
            _version.Name = "_version";
            _version.Size = new System.Drawing.Size(24, 15);
            _version.TabIndex = 3;
            _version.Text = "2.12";
            //
            // _activationCode
            //
            _activationCode.BackColor = System.Drawing.SystemColors.Control;
            _activationCode.BorderStyle = BorderStyle.None;
            _activationCode.Location = new System.Drawing.Point(187, 117);
            _activationCode.Name = "_activationCode";
            _activationCode.ReadOnly = true;
            _activationCode.Size = new System.Drawing.Size(284, 14);
            _activationCode.TabIndex = 5;
            _activationCode.Text = "ACTIVATION CODE HERE";
            //
            // DlgAbout
            //
            AcceptButton = _okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this._okButton;
            ClientSize = new System.Drawing.Size(483, 312);
            this.Controls.Add(_activationCode);
            this.Controls.Add(_version);
            this.Controls.Add(_activationCodeLabel);
            this.Controls.Add(_supportSiteLabel);
            this.Controls.Add(this._footerLinePanel);
            this.Controls.Add(this._zaldaRo);
            this.Controls.Add(this._welcomeLabel);
            this.Controls.Add(this._iconPictureBox);
            this.Controls.Add(this._supportSiteLinkLabel);
            this.Controls.Add(this._brisaLinLink);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._allRightsReservedLabel);
            this.Controls.Add(this._copyrightLabel);
            this.Controls.Add(this._versionLabel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            this.Name = "DlgAbout";
            StartPosition = FormStartPosition.CenterParent;
            this.Text = "ZaldaRo";
            ((System.ComponentModel.ISupportInitialize)(this._iconPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Windows Designer code!
    }
}
