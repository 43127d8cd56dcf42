/*
 * Lets the user edit an InstallationSettings object's trust level in a WinForms control. The combo
 * lists the named levels read from TrustLevels.xml, and the text box shows the selected level's
 * permission XML. The constructor builds the controls, fills the combo, sets up the mapper, then
 * hooks ObjectLoaded. Both loading an object and changing the selection call LoadTrustLevels,
 * which refreshes the text box and unlocks it only for "Custom".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ZaldaRo.Configuration;
using ZaldaRo.Core;
using ZaldaRo.Presentation.Forms;


namespace ZaldaRo.Presentation
{
	/// <summary>
	/// Provides a UI interface for the application manifests.
	/// </summary>
	public class TrustLevelsEditor : ProjectNodeEditor
	{
		public TrustLevelsEditor()
		{
			InitializeComponent();

			InitialiseCombos();
			InitialiseMapper();

			ObjectLoaded += TrustLevelsEditor_ObjectLoaded;
		}

        private void TrustLevelsEditor_ObjectLoaded(object sender, EventArgs e)
        {
            LoadTrustLevels();
        }


        private void LoadTrustLevels()
        {
            // With nothing selected, the first level is chosen; an empty list makes Items[0]
            // throw.
            if (cmbTrustLevel.SelectedItem == null) cmbTrustLevel.SelectedItem = cmbTrustLevel.Items[0];

            // The match against "Custom" is exact and case-sensitive.
            bool useCustom = ((SimpleComboItem)cmbTrustLevel.SelectedItem).Name == "Custom";

            // if they pick custom, let them unlock it
            txtCustomTrust.ReadOnly = !useCustom;
            txtCustomTrust.AcceptsTab = useCustom;

            // A saved LastCustomTrust is shown only when Custom is selected and the saved value is
            // non-empty. For example, choosing Custom with an empty LastCustomTrust shows the
            // Custom entry's own XML from the file.
            if (useCustom && ((InstallationSettings)CurrentObject).LastCustomTrust != null &&
                ((InstallationSettings)CurrentObject).LastCustomTrust.Length > 0)
            {
                txtCustomTrust.Text = ((InstallationSettings)CurrentObject).LastCustomTrust;
            }
            else
            {
                txtCustomTrust.Text = ((SimpleComboItem)cmbTrustLevel.SelectedItem).Value;
            }

        }

		private void InitialiseCombos()
		{
            // The file is resolved against the application base folder, not the working directory.
            TrustLevels trustLevels = new TrustLevels(System.IO.Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "TrustLevels.xml"));

            List<SimpleComboItem> data = new List<SimpleComboItem>();

		    foreach (string trustlevel in trustLevels.TrustLevelNames)
		    {
		        data.Add(new SimpleComboItem(trustlevel, trustLevels.GetPermissions(trustlevel)));
		    }

			cmbTrustLevel.DataSource = data;
			cmbTrustLevel.DisplayMember = "Name";
			// ValueMember is Name, so the combo's selected value is the level name rather than its
			// XML.
			cmbTrustLevel.ValueMember = "Name";
		}

		#region ProjectNodeEditor Overrides

		protected override string GetMapperName()
		{
			return "TrustLevelsEditor";
		}

		public override string DisplayName
		{
			get { return "Trust Levels"; }
		}

		public override string Summary
		{
			get
			{
				return "Use this screen to configure the code access security settings that your application should use after deployment.\nSetting Trust Level to Custom allows you complete control over the XML to be used within the trustInfo tag of the application manifest."; 

			}
		}

        /// <summary>
        /// Read-only pair of a level name and the permission XML stored for it.
        /// </summary>
        private class SimpleComboItem
        {
            private string _name;
            private string _value;

            public string Name
            {
                get { return _name; }
            }

            public string Value
            {
                get { return _value; }
            }

            public SimpleComboItem(string name, string value)
            {
                _name = name;
                _value = value;
            }
        }

		/// <summary>
		/// The combo is bound to the object's TrustLevel and the text box to TrustInfo.
		/// </summary>
		protected override void InitialiseMaps(ObjectUiMapCollection maps)
		{
			maps.Add(
				new ObjectUiComboBoxMap("TrustLevel", cmbTrustLevel));

			maps.Add(
				new ObjectUiTextBoxMap("TrustInfo", txtCustomTrust));
		}

		#endregion




        /// <summary>
        /// Every selection change re-runs LoadTrustLevels, so picking a preset replaces any text in
        /// the box with that preset's XML.
        /// </summary>
        private void cmbTrustLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadTrustLevels();
        }





		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
		private Label label5;
		private TextBox txtCustomTrust;
		private ComboBox cmbTrustLevel;
		private Label label4;
		private GroupHeader groupHeader1;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			label5 = new Label();
			txtCustomTrust = new TextBox();
			cmbTrustLevel = new ComboBox();
			label4 = new Label();
			groupHeader1 = new GroupHeader();
			SuspendLayout();
			// 
			// label5
			// 
			label5.AutoSize = true;
			label5.Location = new System.Drawing.Point(3, 80);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(78, 13);
			label5.TabIndex = 3;
			label5.Text = "Trust Definition";
			// 
			// txtCustomTrust
			// 
			txtCustomTrust.AcceptsReturn = true;
			txtCustomTrust.AcceptsTab = true;
			txtCustomTrust.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			txtCustomTrust.Location = new System.Drawing.Point(6, 96);
			txtCustomTrust.MaxLength = 5000;
			txtCustomTrust.Multiline = true;
			txtCustomTrust.Name = "txtCustomTrust";
			txtCustomTrust.ReadOnly = true;
			txtCustomTrust.ScrollBars = ScrollBars.Both;
			txtCustomTrust.Size = new System.Drawing.Size(538, 165);
			txtCustomTrust.TabIndex = 4;
			txtCustomTrust.WordWrap = false;
			// 
			// cmbTrustLevel
			// 
			cmbTrustLevel.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbTrustLevel.FormattingEnabled = true;
			cmbTrustLevel.Location = new System.Drawing.Point(6, 47);
			cmbTrustLevel.Name = "cmbTrustLevel";
			cmbTrustLevel.Size = new System.Drawing.Size(112, 21);
			cmbTrustLevel.TabIndex = 2;
			cmbTrustLevel.SelectedIndexChanged += new EventHandler(cmbTrustLevel_SelectedIndexChanged);
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(3, 31);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(60, 13);
			label4.TabIndex = 1;
			label4.Text = "Trust Level";
			// 
			// groupHeader1
			// 
			groupHeader1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			groupHeader1.Location = new System.Drawing.Point(0, 0);
			groupHeader1.Name = "groupHeader1";
			groupHeader1.Size = new System.Drawing.Size(558, 28);
			groupHeader1.TabIndex = 0;
			groupHeader1.Text = "Trust Level";
			// 
			// TrustLevelsEditor
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(groupHeader1);
			Controls.Add(label4);
			Controls.Add(label5);
			Controls.Add(cmbTrustLevel);
			Controls.Add(txtCustomTrust);
			Name = "TrustLevelsEditor";
			Size = new System.Drawing.Size(558, 276);
			ResumeLayout(false);
			PerformLayout();

		}
		#endregion
	}
}
