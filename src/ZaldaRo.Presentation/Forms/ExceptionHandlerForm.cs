using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace ZaldaRo.Presentation.Forms
{
    /// <summary>
    /// A wrapper class that handles ExceptionHandler Form display.
    /// Note no load behaviours are implemented.
    /// This is becuae we cannot guarantee that the calling thread is intact and
    /// therefore cannot use timers etc.
    /// </summary>
    public class ExceptionHandlerForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblAppHasErrored;
        private System.Windows.Forms.Button btnOK;

        /// <summary>
        /// Implements a default appliation thread exception event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Threading.ThreadExceptionEventArgs"/> instance containing the event data.</param>
        public static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // Handler for Application.ThreadException. It shows a generic modal message and ends
            // the application.
            ExceptionHandlerForm f = new ExceptionHandlerForm();

            //auto process show and exit
            f.ShowDialog();
            // ShowDialog blocks until the user closes the dialog, so Exit runs only after that.
            Application.Exit();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionHandlerForm"/> class.
        /// </summary>
        public ExceptionHandlerForm()
        {
            this.InitializeComponent();

            string appName = "This application";
            string caption = "Contoso Labs";

            try
            {
                // GetValue throws when the "appName" key is missing, and any such failure keeps
                // the defaults above.
                AppSettingsReader appReader = new AppSettingsReader();
                appName = (string)appReader.GetValue("appName", typeof(string));
                // A configured name also becomes the window title.
                caption = appName;
            }
            catch
            {
                //Do nothing just show the default
            }

            // Replaces the placeholder in the designer text with the application name.
            this.lblAppHasErrored.Text = this.lblAppHasErrored.Text.Replace("[APP_NAME]", appName);
            this.Text = caption;
        }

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

        private void InitializeComponent()
        {
            this.lblAppHasErrored = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblAppHasErrored
            // 
            this.lblAppHasErrored.Location = new System.Drawing.Point(12, 9);
            this.lblAppHasErrored.Name = "lblAppHasErrored";
            this.lblAppHasErrored.Size = new System.Drawing.Size(421, 63);
            this.lblAppHasErrored.TabIndex = 0;
            this.lblAppHasErrored.Text = "[APP_NAME] has performed an illegal operation and needs to close. Contoso Labs would like to apologise for this error and any problems it may have caused you.";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(185, 77);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // ExceptionHandlerForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(445, 112);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblAppHasErrored);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExceptionHandlerForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ExceptionHandlerForm";
            this.TopMost = true;
            this.ResumeLayout(false);

        }
    }
}
