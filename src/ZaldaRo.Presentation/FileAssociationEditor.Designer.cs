using System.ComponentModel;
using System.Windows.Forms;
using ZaldaRo.Presentation.Controls;

namespace ZaldaRo.Presentation
{
	partial class FileAssociationEditor
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
		private MandatoryTextBox _extensionTextBox;
		private Label _extensionLabel;
		private Label _descriptionLabel;
		private Label _progIdLbl;
		private Label _iconLabel;
		private MandatoryTextBox _progIdTextBox;
		private MandatoryTextBox _iconFileTextBox;
		private MandatoryTextBox _descriptionTextBox;
		private Button _browseForIconBtn;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._extensionTextBox = new MandatoryTextBox();
            this._extensionLabel = new Label();
            this._descriptionLabel = new Label();
            this._progIdLbl = new Label();
            this._iconLabel = new Label();
            this._progIdTextBox = new MandatoryTextBox();
            this._iconFileTextBox = new MandatoryTextBox();
            this._descriptionTextBox = new MandatoryTextBox();
            this._browseForIconBtn = new Button();
            this.SuspendLayout();
            // 
            // _extensionTextBox
            // 
            this._extensionTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right;
            this._extensionTextBox.BackColor = System.Drawing.SystemColors.Info;
            this._extensionTextBox.Location = new System.Drawing.Point(82, 0);
            this._extensionTextBox.Mandatory = true;
            this._extensionTextBox.MaxLength = 50;
            this._extensionTextBox.Name = "_extensionTextBox";
            this._extensionTextBox.Size = new System.Drawing.Size(320, 20);
            this._extensionTextBox.TabIndex = 1;
            this._extensionTextBox.TextChanged += new System.EventHandler(this._extensionTextBox_TextChanged);
            // 
            // _extensionLabel
            // 
            this._extensionLabel.AutoSize = true;
            this._extensionLabel.Location = new System.Drawing.Point(3, 3);
            this._extensionLabel.Name = "_extensionLabel";
            this._extensionLabel.Size = new System.Drawing.Size(53, 13);
            this._extensionLabel.TabIndex = 0;
            this._extensionLabel.Text = "Extension";
            // 
            // _descriptionLabel
            // 
            this._descriptionLabel.AutoSize = true;
            this._descriptionLabel.Location = new System.Drawing.Point(3, 29);
            this._descriptionLabel.Name = "_descriptionLabel";
            this._descriptionLabel.Size = new System.Drawing.Size(60, 13);
            this._descriptionLabel.TabIndex = 2;
            this._descriptionLabel.Text = "Description";
            // 
            // _progIdLbl
            // 
            this._progIdLbl.AutoSize = true;
            this._progIdLbl.Location = new System.Drawing.Point(3, 81);
            this._progIdLbl.Name = "_progIdLbl";
            this._progIdLbl.Size = new System.Drawing.Size(41, 13);
            this._progIdLbl.TabIndex = 6;
            this._progIdLbl.Text = "Prog Id";
            // 
            // _iconLabel
            // 
            this._iconLabel.AutoSize = true;
            this._iconLabel.Location = new System.Drawing.Point(3, 55);
            this._iconLabel.Name = "_iconLabel";
            this._iconLabel.Size = new System.Drawing.Size(28, 13);
            this._iconLabel.TabIndex = 4;
            this._iconLabel.Text = "Icon";
            // 
            // _progIdTextBox
            // 
            this._progIdTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right;
            this._progIdTextBox.BackColor = System.Drawing.SystemColors.Info;
            this._progIdTextBox.Location = new System.Drawing.Point(82, 78);
            this._progIdTextBox.Mandatory = true;
            this._progIdTextBox.MaxLength = 50;
            this._progIdTextBox.Name = "_progIdTextBox";
            this._progIdTextBox.Size = new System.Drawing.Size(320, 20);
            this._progIdTextBox.TabIndex = 7;
            this._progIdTextBox.TextChanged += new System.EventHandler(this._progIdTextBox_TextChanged);
            // 
            // _iconFileTextBox
            // 
            this._iconFileTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right;
            this._iconFileTextBox.BackColor = System.Drawing.SystemColors.Info;
            this._iconFileTextBox.Location = new System.Drawing.Point(82, 52);
            this._iconFileTextBox.Mandatory = true;
            this._iconFileTextBox.MaxLength = 200;
            this._iconFileTextBox.Name = "_iconFileTextBox";
            this._iconFileTextBox.Size = new System.Drawing.Size(276, 20);
            this._iconFileTextBox.TabIndex = 5;
            // 
            // _descriptionTextBox
            // 
            this._descriptionTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right;
            this._descriptionTextBox.BackColor = System.Drawing.SystemColors.Info;
            this._descriptionTextBox.Location = new System.Drawing.Point(82, 26);
            this._descriptionTextBox.Mandatory = true;
            this._descriptionTextBox.MaxLength = 200;
            this._descriptionTextBox.Name = "_descriptionTextBox";
            this._descriptionTextBox.Size = new System.Drawing.Size(320, 20);
            this._descriptionTextBox.TabIndex = 3;
            // 
            // _browseForIconBtn
            // 
            this._browseForIconBtn.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this._browseForIconBtn.Location = new System.Drawing.Point(364, 52);
            this._browseForIconBtn.Name = "_browseForIconBtn";
            this._browseForIconBtn.Size = new System.Drawing.Size(38, 20);
            this._browseForIconBtn.TabIndex = 8;
            this._browseForIconBtn.Text = "...";
            this._browseForIconBtn.UseVisualStyleBackColor = true;
            this._browseForIconBtn.Click += new System.EventHandler(this.BrowseForIconBtn_Click);
            // 
            // FileAssociationEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._browseForIconBtn);
            this.Controls.Add(this._descriptionTextBox);
            this.Controls.Add(this._iconFileTextBox);
            this.Controls.Add(this._progIdTextBox);
            this.Controls.Add(this._iconLabel);
            this.Controls.Add(this._progIdLbl);
            this.Controls.Add(this._descriptionLabel);
            this.Controls.Add(this._extensionTextBox);
            this.Controls.Add(this._extensionLabel);
            this.Name = "FileAssociationEditor";
            this.Size = new System.Drawing.Size(402, 98);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		#endregion
	}
}
