using System.ComponentModel;
using System.Windows.Forms;
using ZaldaRo.Presentation.Controls;

namespace ZaldaRo.Presentation
{
	partial class HelpArea
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
		private LinkLabel _onlineHelpLink;
		private LinkLabel _closeHelpLinkLabel;
		private FlowLayoutPanel _helpTextFlowPanel;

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
            this._onlineHelpLink = new System.Windows.Forms.LinkLabel();
            this._closeHelpLinkLabel = new System.Windows.Forms.LinkLabel();
            this._helpTextFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // _onlineHelpLink
            // 
            this._onlineHelpLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._onlineHelpLink.AutoSize = true;
            this._onlineHelpLink.Location = new System.Drawing.Point(314, 70);
            this._onlineHelpLink.Margin = new System.Windows.Forms.Padding(0);
            this._onlineHelpLink.Name = "_onlineHelpLink";
            this._onlineHelpLink.Size = new System.Drawing.Size(83, 13);
            this._onlineHelpLink.TabIndex = 15;
            this._onlineHelpLink.TabStop = true;
            this._onlineHelpLink.Text = "Online Help (F1)";
            this._onlineHelpLink.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._onlineHelpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnlineHelpLink_LinkClicked);
            // 
            // _closeHelpLinkLabel
            // 
            this._closeHelpLinkLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._closeHelpLinkLabel.AutoSize = true;
            this._closeHelpLinkLabel.Location = new System.Drawing.Point(399, 70);
            this._closeHelpLinkLabel.Margin = new System.Windows.Forms.Padding(0);
            this._closeHelpLinkLabel.Name = "_closeHelpLinkLabel";
            this._closeHelpLinkLabel.Size = new System.Drawing.Size(54, 13);
            this._closeHelpLinkLabel.TabIndex = 14;
            this._closeHelpLinkLabel.TabStop = true;
            this._closeHelpLinkLabel.Text = "Hide Help";
            this._closeHelpLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._closeHelpLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.CloseHelpLinkLabel_LinkClicked);
            // 
            // _helpTextFlowPanel
            // 
            this._helpTextFlowPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._helpTextFlowPanel.AutoScroll = true;
            this._helpTextFlowPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._helpTextFlowPanel.Location = new System.Drawing.Point(0, 0);
            this._helpTextFlowPanel.Name = "_helpTextFlowPanel";
            this._helpTextFlowPanel.Size = new System.Drawing.Size(451, 67);
            this._helpTextFlowPanel.TabIndex = 16;
            this._helpTextFlowPanel.WrapContents = false;
            // 
            // HelpArea
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._helpTextFlowPanel);
            this.Controls.Add(this._onlineHelpLink);
            this.Controls.Add(this._closeHelpLinkLabel);
            this.Name = "HelpArea";
            this.Size = new System.Drawing.Size(451, 83);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion
	}
}
