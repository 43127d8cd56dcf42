namespace ZaldaRo.Presentation
{
    partial class BuildSettingsEditor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.btnSelectCert = new System.Windows.Forms.Button();
            this.txtSigningCert = new ZaldaRo.Presentation.Controls.MandatoryTextBox();
            this.label2 = new System.Windows.Forms.Label();
            gbSigning = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtCertUrl = new System.Windows.Forms.TextBox();
            this.lblCertPwd = new System.Windows.Forms.Label();
            this.txtCertPwd = new System.Windows.Forms.TextBox();
            gbDeploymentPage = new System.Windows.Forms.GroupBox();
            this.btnBrowseDeploymentTemplate = new System.Windows.Forms.Button();
            this.rbNoDeploymentPage = new System.Windows.Forms.RadioButton();
            this.rbDeploymentPageFromTemplate = new System.Windows.Forms.RadioButton();
            this.rbGenerateDeploymentPage = new System.Windows.Forms.RadioButton();
            this.lblDeploymentPageTemplate = new System.Windows.Forms.Label();
            this.txtDeploymentPageTemplate = new ZaldaRo.Presentation.Controls.MandatoryTextBox();
            this.btnBrowseDeploymentPageFile = new System.Windows.Forms.Button();
            this.lblDeploymentPageFile = new System.Windows.Forms.Label();
            this.gbDepOutput = new System.Windows.Forms.GroupBox();
            this.txtDeploymentPageFile = new MacroTextBox();
            this.rbAutoOutputDepFile = new System.Windows.Forms.RadioButton();
            this.rbExplicitOutputDepFile = new System.Windows.Forms.RadioButton();
            gbSigning.SuspendLayout();
            gbDeploymentPage.SuspendLayout();
            this.gbDepOutput.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSelectCert
            // 
            this.btnSelectCert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectCert.Location = new System.Drawing.Point(598, 19);
            this.btnSelectCert.Name = "btnSelectCert";
            this.btnSelectCert.Size = new System.Drawing.Size(38, 20);
            this.btnSelectCert.TabIndex = 1;
            this.btnSelectCert.Text = "...";
            this.btnSelectCert.UseVisualStyleBackColor = true;
            this.btnSelectCert.Click += new System.EventHandler(this.btnSelectCert_Click);
            // 
            // txtSigningCert
            // 
            this.txtSigningCert.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSigningCert.BackColor = System.Drawing.SystemColors.Info;
            this.txtSigningCert.Location = new System.Drawing.Point(147, 19);
            this.txtSigningCert.Mandatory = true;
            this.txtSigningCert.MaxLength = 500;
            this.txtSigningCert.Name = "txtSigningCert";
            this.txtSigningCert.Size = new System.Drawing.Size(445, 20);
            this.txtSigningCert.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(92, 13);
            this.label2.TabIndex = 51;
            this.label2.Text = "Signing Certificate";
            // 
            // gbSigning
            // 
            gbSigning.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            gbSigning.Controls.Add(this.label3);
            gbSigning.Controls.Add(this.txtCertUrl);
            gbSigning.Controls.Add(this.lblCertPwd);
            gbSigning.Controls.Add(this.txtCertPwd);
            gbSigning.Controls.Add(this.label2);
            gbSigning.Controls.Add(this.btnSelectCert);
            gbSigning.Controls.Add(this.txtSigningCert);
            gbSigning.Location = new System.Drawing.Point(3, 3);
            gbSigning.Name = "gbSigning";
            gbSigning.Size = new System.Drawing.Size(642, 100);
            gbSigning.TabIndex = 0;
            gbSigning.TabStop = false;
            gbSigning.Text = "Manifest Signing Options";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 74);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(133, 13);
            this.label3.TabIndex = 55;
            this.label3.Text = "Certificate Timestamp URL";
            // 
            // txtCertUrl
            // 
            this.txtCertUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCertUrl.Location = new System.Drawing.Point(147, 71);
            this.txtCertUrl.MaxLength = 250;
            this.txtCertUrl.Name = "txtCertUrl";
            this.txtCertUrl.Size = new System.Drawing.Size(445, 20);
            this.txtCertUrl.TabIndex = 3;
            // 
            // lblCertPwd
            // 
            this.lblCertPwd.AutoSize = true;
            this.lblCertPwd.Location = new System.Drawing.Point(6, 48);
            this.lblCertPwd.Name = "lblCertPwd";
            this.lblCertPwd.Size = new System.Drawing.Size(103, 13);
            this.lblCertPwd.TabIndex = 53;
            this.lblCertPwd.Text = "Certificate Password";
            // 
            // txtCertPwd
            // 
            this.txtCertPwd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCertPwd.Location = new System.Drawing.Point(147, 45);
            this.txtCertPwd.MaxLength = 100;
            this.txtCertPwd.Name = "txtCertPwd";
            this.txtCertPwd.Size = new System.Drawing.Size(445, 20);
            this.txtCertPwd.TabIndex = 2;
            this.txtCertPwd.UseSystemPasswordChar = true;
            // 
            // gbDeploymentPage
            // 
            gbDeploymentPage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            gbDeploymentPage.Controls.Add(this.btnBrowseDeploymentTemplate);
            gbDeploymentPage.Controls.Add(this.rbNoDeploymentPage);
            gbDeploymentPage.Controls.Add(this.rbDeploymentPageFromTemplate);
            gbDeploymentPage.Controls.Add(this.rbGenerateDeploymentPage);
            gbDeploymentPage.Controls.Add(this.lblDeploymentPageTemplate);
            gbDeploymentPage.Controls.Add(this.txtDeploymentPageTemplate);
            gbDeploymentPage.Location = new System.Drawing.Point(3, 109);
            gbDeploymentPage.Name = "gbDeploymentPage";
            gbDeploymentPage.Size = new System.Drawing.Size(642, 120);
            gbDeploymentPage.TabIndex = 1;
            gbDeploymentPage.TabStop = false;
            gbDeploymentPage.Text = "Deployment Page Generation";
            // 
            // btnBrowseDeploymentTemplate
            // 
            this.btnBrowseDeploymentTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseDeploymentTemplate.Location = new System.Drawing.Point(598, 65);
            this.btnBrowseDeploymentTemplate.Name = "btnBrowseDeploymentTemplate";
            this.btnBrowseDeploymentTemplate.Size = new System.Drawing.Size(38, 20);
            this.btnBrowseDeploymentTemplate.TabIndex = 4;
            this.btnBrowseDeploymentTemplate.Text = "...";
            this.btnBrowseDeploymentTemplate.UseVisualStyleBackColor = true;
            this.btnBrowseDeploymentTemplate.Click += new System.EventHandler(this.btnBrowseDeploymentTemplate_Click);
            // 
            // rbNoDeploymentPage
            // 
            this.rbNoDeploymentPage.AutoSize = true;
            this.rbNoDeploymentPage.Location = new System.Drawing.Point(9, 91);
            this.rbNoDeploymentPage.Name = "rbNoDeploymentPage";
            this.rbNoDeploymentPage.Size = new System.Drawing.Size(195, 17);
            this.rbNoDeploymentPage.TabIndex = 2;
            this.rbNoDeploymentPage.TabStop = true;
            this.rbNoDeploymentPage.Text = "Do not generate a deployment page";
            this.rbNoDeploymentPage.UseVisualStyleBackColor = true;
            this.rbNoDeploymentPage.CheckedChanged += new System.EventHandler(this.rbNoDeploymentPage_CheckedChanged);
            // 
            // rbDeploymentPageFromTemplate
            // 
            this.rbDeploymentPageFromTemplate.AutoSize = true;
            this.rbDeploymentPageFromTemplate.Location = new System.Drawing.Point(9, 42);
            this.rbDeploymentPageFromTemplate.Name = "rbDeploymentPageFromTemplate";
            this.rbDeploymentPageFromTemplate.Size = new System.Drawing.Size(439, 17);
            this.rbDeploymentPageFromTemplate.TabIndex = 1;
            this.rbDeploymentPageFromTemplate.TabStop = true;
            this.rbDeploymentPageFromTemplate.Text = "Generate a deployment page for each build from a template file (file may contain macros)";
            this.rbDeploymentPageFromTemplate.UseVisualStyleBackColor = true;
            this.rbDeploymentPageFromTemplate.CheckedChanged += new System.EventHandler(this.rbDeploymentPageFromTemplate_CheckedChanged);
            // 
            // rbGenerateDeploymentPage
            // 
            this.rbGenerateDeploymentPage.AutoSize = true;
            this.rbGenerateDeploymentPage.Location = new System.Drawing.Point(9, 19);
            this.rbGenerateDeploymentPage.Name = "rbGenerateDeploymentPage";
            this.rbGenerateDeploymentPage.Size = new System.Drawing.Size(292, 17);
            this.rbGenerateDeploymentPage.TabIndex = 0;
            this.rbGenerateDeploymentPage.TabStop = true;
            this.rbGenerateDeploymentPage.Text = "Automatically generate a deployment page for each build";
            this.rbGenerateDeploymentPage.UseVisualStyleBackColor = true;
            this.rbGenerateDeploymentPage.CheckedChanged += new System.EventHandler(this.rbGenerateDeploymentPage_CheckedChanged);
            // 
            // lblDeploymentPageTemplate
            // 
            this.lblDeploymentPageTemplate.AutoSize = true;
            this.lblDeploymentPageTemplate.Location = new System.Drawing.Point(31, 68);
            this.lblDeploymentPageTemplate.Name = "lblDeploymentPageTemplate";
            this.lblDeploymentPageTemplate.Size = new System.Drawing.Size(70, 13);
            this.lblDeploymentPageTemplate.TabIndex = 43;
            this.lblDeploymentPageTemplate.Text = "Template File";
            // 
            // txtDeploymentPageTemplate
            // 
            this.txtDeploymentPageTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDeploymentPageTemplate.BackColor = System.Drawing.SystemColors.Info;
            this.txtDeploymentPageTemplate.Location = new System.Drawing.Point(147, 65);
            this.txtDeploymentPageTemplate.Mandatory = true;
            this.txtDeploymentPageTemplate.MaxLength = 500;
            this.txtDeploymentPageTemplate.Name = "txtDeploymentPageTemplate";
            this.txtDeploymentPageTemplate.Size = new System.Drawing.Size(445, 20);
            this.txtDeploymentPageTemplate.TabIndex = 3;
            // 
            // btnBrowseDeploymentPageFile
            // 
            this.btnBrowseDeploymentPageFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseDeploymentPageFile.Location = new System.Drawing.Point(598, 65);
            this.btnBrowseDeploymentPageFile.Name = "btnBrowseDeploymentPageFile";
            this.btnBrowseDeploymentPageFile.Size = new System.Drawing.Size(38, 20);
            this.btnBrowseDeploymentPageFile.TabIndex = 3;
            this.btnBrowseDeploymentPageFile.Text = "...";
            this.btnBrowseDeploymentPageFile.UseVisualStyleBackColor = true;
            this.btnBrowseDeploymentPageFile.Click += new System.EventHandler(this.btnBrowseDeploymentPageFile_Click);
            // 
            // lblDeploymentPageFile
            // 
            this.lblDeploymentPageFile.AutoSize = true;
            this.lblDeploymentPageFile.Location = new System.Drawing.Point(31, 69);
            this.lblDeploymentPageFile.Name = "lblDeploymentPageFile";
            this.lblDeploymentPageFile.Size = new System.Drawing.Size(81, 13);
            this.lblDeploymentPageFile.TabIndex = 53;
            this.lblDeploymentPageFile.Text = "Output filename";
            // 
            // gbDepOutput
            // 
            this.gbDepOutput.Controls.Add(this.txtDeploymentPageFile);
            this.gbDepOutput.Controls.Add(this.rbAutoOutputDepFile);
            this.gbDepOutput.Controls.Add(this.rbExplicitOutputDepFile);
            this.gbDepOutput.Controls.Add(this.lblDeploymentPageFile);
            this.gbDepOutput.Controls.Add(this.btnBrowseDeploymentPageFile);
            this.gbDepOutput.Location = new System.Drawing.Point(3, 235);
            this.gbDepOutput.Name = "gbDepOutput";
            this.gbDepOutput.Size = new System.Drawing.Size(642, 93);
            this.gbDepOutput.TabIndex = 2;
            this.gbDepOutput.TabStop = false;
            this.gbDepOutput.Text = "Deployment Page Output";
            // 
            // txtDeploymentPageFile
            // 
            this.txtDeploymentPageFile.BackColor = System.Drawing.SystemColors.Info;
            this.txtDeploymentPageFile.Location = new System.Drawing.Point(147, 65);
            this.txtDeploymentPageFile.Mandatory = true;
            this.txtDeploymentPageFile.Name = "txtDeploymentPageFile";
            this.txtDeploymentPageFile.Size = new System.Drawing.Size(445, 20);
            this.txtDeploymentPageFile.TabIndex = 2;
            // 
            // rbAutoOutputDepFile
            // 
            this.rbAutoOutputDepFile.AutoSize = true;
            this.rbAutoOutputDepFile.Location = new System.Drawing.Point(9, 19);
            this.rbAutoOutputDepFile.Name = "rbAutoOutputDepFile";
            this.rbAutoOutputDepFile.Size = new System.Drawing.Size(359, 17);
            this.rbAutoOutputDepFile.TabIndex = 0;
            this.rbAutoOutputDepFile.TabStop = true;
            this.rbAutoOutputDepFile.Text = "Output deployment page to the same folder as the deployment manifest";
            this.rbAutoOutputDepFile.UseVisualStyleBackColor = true;
            this.rbAutoOutputDepFile.CheckedChanged += new System.EventHandler(this.rbAutoOutputDepFile_CheckedChanged);
            // 
            // rbExplicitOutputDepFile
            // 
            this.rbExplicitOutputDepFile.AutoSize = true;
            this.rbExplicitOutputDepFile.Location = new System.Drawing.Point(9, 42);
            this.rbExplicitOutputDepFile.Name = "rbExplicitOutputDepFile";
            this.rbExplicitOutputDepFile.Size = new System.Drawing.Size(231, 17);
            this.rbExplicitOutputDepFile.TabIndex = 1;
            this.rbExplicitOutputDepFile.TabStop = true;
            this.rbExplicitOutputDepFile.Text = "Output deployment page to the following file";
            this.rbExplicitOutputDepFile.UseVisualStyleBackColor = true;
            this.rbExplicitOutputDepFile.CheckedChanged += new System.EventHandler(this.rbExplicitOutputDepFile_CheckedChanged);
            // 
            // BuildSettingsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbDepOutput);
            this.Controls.Add(gbDeploymentPage);
            this.Controls.Add(gbSigning);
            this.Name = "BuildSettingsEditor";
            this.Size = new System.Drawing.Size(648, 333);
            gbSigning.ResumeLayout(false);
            gbSigning.PerformLayout();
            gbDeploymentPage.ResumeLayout(false);
            gbDeploymentPage.PerformLayout();
            this.gbDepOutput.ResumeLayout(false);
            this.gbDepOutput.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnSelectCert;
        private ZaldaRo.Presentation.Controls.MandatoryTextBox txtSigningCert;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox gbSigning;
        private System.Windows.Forms.GroupBox gbDeploymentPage;
        private System.Windows.Forms.Button btnBrowseDeploymentTemplate;
        private System.Windows.Forms.RadioButton rbNoDeploymentPage;
        private System.Windows.Forms.RadioButton rbDeploymentPageFromTemplate;
        private System.Windows.Forms.RadioButton rbGenerateDeploymentPage;
        private System.Windows.Forms.Label lblDeploymentPageTemplate;
        private ZaldaRo.Presentation.Controls.MandatoryTextBox txtDeploymentPageTemplate;
        private System.Windows.Forms.Button btnBrowseDeploymentPageFile;
        private System.Windows.Forms.Label lblDeploymentPageFile;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtCertUrl;
        private System.Windows.Forms.Label lblCertPwd;
        private System.Windows.Forms.TextBox txtCertPwd;
        private System.Windows.Forms.GroupBox gbDepOutput;
        private System.Windows.Forms.RadioButton rbAutoOutputDepFile;
        private System.Windows.Forms.RadioButton rbExplicitOutputDepFile;
        private MacroTextBox txtDeploymentPageFile;

    }
}
