using System.ComponentModel;
using System.Windows.Forms;
using ZaldaRo.Presentation.Controls;

namespace ZaldaRo.Presentation
{
	partial class MacroEditor
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
		private MandatoryTextBox _nameTextBox;
		private Label _nameLabel;
		private TextBox _defaultValueTextBox;
		private Label _defaultValueLabel;
		private Panel _macroValuesPanel;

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
            this._nameTextBox = new ZaldaRo.Presentation.Controls.MandatoryTextBox();
            this._nameLabel = new System.Windows.Forms.Label();
            this._defaultValueTextBox = new System.Windows.Forms.TextBox();
            this._defaultValueLabel = new System.Windows.Forms.Label();
            this._macroValuesPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // _nameTextBox
            // 
            this._nameTextBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this._nameTextBox.BackColor = System.Drawing.SystemColors.Info;
            this._nameTextBox.Location = new System.Drawing.Point(82, 0);
            this._nameTextBox.Mandatory = true;
            this._nameTextBox.MaxLength = 50;
            this._nameTextBox.Name = "_nameTextBox";
            this._nameTextBox.Size = new System.Drawing.Size(299, 20);
            this._nameTextBox.TabIndex = 1;            
            // 
            // _nameLabel
            // 
            this._nameLabel.AutoSize = true;
            this._nameLabel.Location = new System.Drawing.Point(3, 3);
            this._nameLabel.Name = "_nameLabel";
            this._nameLabel.Size = new System.Drawing.Size(35, 13);
            this._nameLabel.TabIndex = 0;
            this._nameLabel.Text = "Name";
            // 
            // _defaultValueTextBox
            // 
            this._defaultValueTextBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this._defaultValueTextBox.Location = new System.Drawing.Point(82, 26);
            this._defaultValueTextBox.Name = "_defaultValueTextBox";
            this._defaultValueTextBox.Size = new System.Drawing.Size(299, 20);
            this._defaultValueTextBox.TabIndex = 3;
            // 
            // _defaultValueLabel
            // 
            this._defaultValueLabel.AutoSize = true;
            this._defaultValueLabel.Location = new System.Drawing.Point(3, 29);
            this._defaultValueLabel.Name = "_defaultValueLabel";
            this._defaultValueLabel.Size = new System.Drawing.Size(71, 13);
            this._defaultValueLabel.TabIndex = 2;
            this._defaultValueLabel.Text = "Default Value";
            // 
            // _macroValuesPanel
            // 
            this._macroValuesPanel.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this._macroValuesPanel.AutoScroll = true;
            this._macroValuesPanel.Location = new System.Drawing.Point(0, 63);
            this._macroValuesPanel.Name = "_macroValuesPanel";
            this._macroValuesPanel.Size = new System.Drawing.Size(402, 250);
            this._macroValuesPanel.TabIndex = 4;
            // 
            // MacroEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._macroValuesPanel);
            this.Controls.Add(this._defaultValueTextBox);
            this.Controls.Add(this._defaultValueLabel);
            this.Controls.Add(this._nameTextBox);
            this.Controls.Add(this._nameLabel);
            this.Name = "MacroEditor";
            this.Size = new System.Drawing.Size(402, 313);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion
	}
}
