/*
 * Presents a project's build settings: manifest signing certificate, password and timestamp URL,
 * plus how and where a deployment web page is produced. Each control is bound to a named property
 * of the edited object through the maps built in InitialiseMaps. RefreshControlStatus enables or
 * disables the dependent inputs from the radio-button choices. It is re-run on every radio
 * CheckedChanged and after each object load.
 */
using System;
using System.Windows.Forms;
using ZaldaRo.Presentation;
using ZaldaRo.Presentation.Forms;

namespace ZaldaRo.Presentation
{
    public partial class BuildSettingsEditor : ProjectNodeEditor
    {
        public BuildSettingsEditor()
        {
            // Creates the controls first, so that the fields handed to the maps are not null when
            // mapping is set up.
            InitializeComponent();

            InitialiseMapper();

            // After a load the radio buttons reflect the new object, so enabling is recomputed
            // then, even if no CheckedChanged event fired.
            ObjectLoaded += BuildSettingsEditor_ObjectLoaded;
        }

        void BuildSettingsEditor_ObjectLoaded(object sender, EventArgs e)
        {
            RefreshControlStatus();
        }

        protected override string GetMapperName()
        {
            return "BuildSettingsEditor";
        }

        public override string DisplayName
        {
            get { return "Build"; }
        }

        /// <summary>
        /// Radio buttons that share a property name form one group, each tied to one enum value;
        /// for example, a DeploymentPageGenerationMode of None corresponds to rbNoDeploymentPage.
        /// </summary>
        protected override void InitialiseMaps(ObjectUiMapCollection maps)
        {
            // manifest signing settings
            maps.Add(new ObjectUiTextBoxMap("SigningCertificate", txtSigningCert));
            maps.Add(new ObjectUiTextBoxMap("SigningCertificatePwd", txtCertPwd));
            maps.Add(new ObjectUiTextBoxMap("SigningCertificateTimestamp", txtCertUrl));

            // deployment web page generation settings
            maps.Add(new ObjectUiRadioButtonMap("DeploymentPageGenerationMode", rbDeploymentPageFromTemplate, Core.DeploymentPageGenerationMode.FromTemplate));
            maps.Add(new ObjectUiRadioButtonMap("DeploymentPageGenerationMode", rbGenerateDeploymentPage, Core.DeploymentPageGenerationMode.Auto));
            maps.Add(new ObjectUiRadioButtonMap("DeploymentPageGenerationMode", rbNoDeploymentPage, Core.DeploymentPageGenerationMode.None));
            maps.Add(new ObjectUiTextBoxMap("DeploymentPageTemplate", txtDeploymentPageTemplate));
            maps.Add(new ObjectUiRadioButtonMap("DeploymentPageOutputMode", rbAutoOutputDepFile, Core.DeploymentPageOutputMode.Auto));
            maps.Add(new ObjectUiRadioButtonMap("DeploymentPageOutputMode", rbExplicitOutputDepFile, Core.DeploymentPageOutputMode.Explicit));
            maps.Add(new ObjectUiTextBoxMap("DeploymentPageFile", txtDeploymentPageFile));
        }

        /// <summary>
        /// The template box and its browse button are usable only in FromTemplate mode, and the
        /// output file box only in Explicit output mode. The whole output group is disabled when no
        /// page is generated. With None and Explicit together, txtDeploymentPageFile has Enabled
        /// true but is still unusable, because its group is disabled.
        /// </summary>
        private void RefreshControlStatus()
        {
            txtDeploymentPageTemplate.Enabled = rbDeploymentPageFromTemplate.Checked;
            btnBrowseDeploymentTemplate.Enabled = rbDeploymentPageFromTemplate.Checked;
            txtDeploymentPageFile.Enabled = rbExplicitOutputDepFile.Checked;
            btnBrowseDeploymentPageFile.Enabled = rbExplicitOutputDepFile.Checked;
            gbDepOutput.Enabled = rbNoDeploymentPage.Checked == false;
        }

        private void chkGenerateCert_CheckedChanged(object sender, EventArgs e)
        {
            RefreshControlStatus();
        }

        private void rbGenerateDeploymentPage_CheckedChanged(object sender, EventArgs e)
        {
            RefreshControlStatus();
        }
        private void rbDeploymentPageFromTemplate_CheckedChanged(object sender, EventArgs e)
        {
            RefreshControlStatus();
        }
        private void rbNoDeploymentPage_CheckedChanged(object sender, EventArgs e)
        {
            RefreshControlStatus();
        }

        // Event handler for browsing for deployment web page filename
        private void btnBrowseDeploymentPageFile_Click(object sender, EventArgs e)
        {
            // Filters to .htm/.html and passes "htm" as the extension for an output file name.
            BrowseButtonHelper.BrowseForOutputFile(txtDeploymentPageFile, "Web Pages (*.htm; *.html)|*.htm;*.html", "Specify a filename for the Deployment Web Page to be written to", "htm", this);
        }

        // Event handler for browsing for deployment template
        private void btnBrowseDeploymentTemplate_Click(object sender, EventArgs e)
        {
            BrowseButtonHelper.BrowseForInputFile(txtDeploymentPageTemplate, "Web Pages (*.htm; *.html)|*.htm;*.html|All Files (*.*)|*.*", "Select a web page to use as a template for the deployment page", this);
        }

        // Event handler for browsing for existing certificate name
        private void btnSelectCert_Click(object sender, EventArgs e)
        {
            // Filters the file picker to .pfx and .p12 certificate files.
            BrowseButtonHelper.BrowseForInputFile(txtSigningCert, "Certificate Files (*.pfx; *.p12)|*.pfx; *.p12", "Select a certificate to use to sign the manifests", this);
        }

        private void rbAutoOutputDepFile_CheckedChanged(object sender, EventArgs e)
        {
            RefreshControlStatus();
        }
        private void rbExplicitOutputDepFile_CheckedChanged(object sender, EventArgs e)
        {
            RefreshControlStatus();
        }
    }
}
