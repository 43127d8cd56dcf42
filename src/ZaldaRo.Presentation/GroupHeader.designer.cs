namespace ZaldaRo.Presentation
{
    partial class GroupHeader
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._headerText = new System.Windows.Forms.Label();
            this._headerLine = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // _headerText
            // 
            this._headerText.AutoSize = true;
            this._headerText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._headerText.ForeColor = System.Drawing.Color.MidnightBlue;
            this._headerText.Location = new System.Drawing.Point(-3, 0);
            this._headerText.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this._headerText.Name = "_headerText";
            this._headerText.Size = new System.Drawing.Size(85, 15);
            this._headerText.TabIndex = 0;
            this._headerText.Text = "Header Text";
            // 
            // _headerLine
            // 
            this._headerLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._headerLine.BackColor = System.Drawing.Color.MidnightBlue;
            this._headerLine.Location = new System.Drawing.Point(0, 16);
            this._headerLine.Name = "_headerLine";
            this._headerLine.Size = new System.Drawing.Size(370, 1);
            this._headerLine.TabIndex = 1;
            // 
            // GroupHeader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._headerLine);
            this.Controls.Add(this._headerText);
            this.Name = "GroupHeader";
            this.Size = new System.Drawing.Size(370, 28);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label _headerText;
        private System.Windows.Forms.Panel _headerLine;

        #endregion
    }
}
