using System.ComponentModel;
using System.Windows.Forms;
using ZaldaRo.Presentation.Controls;

namespace ZaldaRo.Presentation
{
	partial class MacroSchemeEditor
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
		private MandatoryTextBox _nameTextBox;
		private Label _nameLabel;
		private TextBox _descriptionTextBox;
		private Label _descriptionLabel;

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
            this._nameTextBox = new MandatoryTextBox();
            this._nameLabel = new Label();
            this._descriptionTextBox = new TextBox();
            this._descriptionLabel = new Label();
            this.SuspendLayout();
            // 
            // _nameTextBox
            // 
            this._nameTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right;
            this._nameTextBox.BackColor = System.Drawing.SystemColors.Info;
            this._nameTextBox.Location = new System.Drawing.Point(82, 0);
            this._nameTextBox.Mandatory = true;
            this._nameTextBox.MaxLength = 50;
            this._nameTextBox.Name = "_nameTextBox";
            this._nameTextBox.Size = new System.Drawing.Size(320, 20);
            this._nameTextBox.TabIndex = 2;            
            // 
            // _nameLabel
            // 
            this._nameLabel.AutoSize = true;
            this._nameLabel.Location = new System.Drawing.Point(3, 3);
            this._nameLabel.Name = "_nameLabel";
            this._nameLabel.Size = new System.Drawing.Size(35, 13);
            this._nameLabel.TabIndex = 1;
            this._nameLabel.Text = "Name";
            // 
            // _descriptionTextBox
            // 
            this._descriptionTextBox.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right);
            this._descriptionTextBox.Location = new System.Drawing.Point(82, 26);
            this._descriptionTextBox.MaxLength = 1000;
            this._descriptionTextBox.Multiline = true;
            this._descriptionTextBox.Name = "_descriptionTextBox";
            this._descriptionTextBox.ScrollBars = ScrollBars.Vertical;
            this._descriptionTextBox.Size = new System.Drawing.Size(320, 126);
            this._descriptionTextBox.TabIndex = 4;
            // 
            // _descriptionLabel
            // 
            this._descriptionLabel.AutoSize = true;
            this._descriptionLabel.Location = new System.Drawing.Point(3, 29);
            this._descriptionLabel.Name = "_descriptionLabel";
            this._descriptionLabel.Size = new System.Drawing.Size(60, 13);
            this._descriptionLabel.TabIndex = 3;
            this._descriptionLabel.Text = "Description";
            // 
            // MacroSchemeEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._descriptionTextBox);
            this.Controls.Add(this._descriptionLabel);
            this.Controls.Add(this._nameTextBox);
            this.Controls.Add(this._nameLabel);
            this.Name = "MacroSchemeEditor";
            this.Size = new System.Drawing.Size(402, 152);
            this.ResumeLayout(false);
            this.PerformLayout();
		}

		#endregion
	}
}
