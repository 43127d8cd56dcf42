/*
 * Holds a project's deployment-page and manifest-signing options and copies them between these
 * fields and the attributes of one XML element. Load fills every field from the element and Save
 * writes every field back, both through helpers inherited from SettingsNode. The certificate
 * password is the only value changed on the way: it passes through UnprotectPwd on load and
 * ProtectPwd on save. Until Load runs, the field initializers apply, with manifest signing on and
 * every string empty.
 */
using System.Xml;
using ZaldaRo.Libraries.Core;
using BrisaLin.Core;
using System;
using System.Security.Cryptography;
using System.Text;

namespace ZaldaRo.Configuration
{
    public class BuildSettings : SettingsNode
    {
        /// <summary>
        /// Key under which Project.BuildSettings fetches this node from its SettingsFile.
        /// </summary>
        public const string NODE_NAME = "BuildSettings";

        private const string DEPLOYMENT_PAGE_GENERATION_MODE_ATTRIBUTE = "DeploymentPageGenerationMode";
        private const string DEPLOYMENT_PAGE_TEMPLATE_ATTRIBUTE = "DeploymentPageTemplate";
        private const string DEPLOYMENT_PAGE_OUTPUT_MODE_ATTRIBUTE = "DeploymentPageOutputMode";
        private const string DEPLOYMENT_PAGE_FILE_ATTRIBUTE = "DeploymentPageFile";

        private const string SIGN_MANIFESTS_ATTRIBUTE = "SignManifests";
        private const string SIGNING_CERTIFICATE_ATTRIBUTE = "SigningCertificate";
        /// <summary>
        /// The certificate password is written encrypted for the current user; see ProtectPwd.
        /// </summary>
        private const string SIGNING_CERTIFICATE_PWD_ATTRIBUTE = "SigningCertificatePwd";
        private const string SIGNING_CERTIFICATE_TIMESTAMP_ATTRIBUTE = "SigningCertificateTimestamp";

        private DeploymentPageGenerationMode _deploymentPageGenerationMode;
        private DeploymentPageOutputMode _deploymentPageOutputMode;
        private string _deploymentPageTemplate = "";
        private string _deploymentPageFile = "";

        /// <summary>
        /// Load also passes true to LoadBoolean for this attribute, which matches this initial
        /// value.
        /// </summary>
        private bool _signManifests = true;
        private string _signingCertificate = "";
        /// <summary>
        /// Holds the decrypted text between Load and Save, so callers set and read it as the plain
        /// password.
        /// </summary>
        private string _signingCertificatePwd = "";
        private string _signingCertificateTimestamp = "";

        public BuildSettings(SettingsFile file) : base(file) { }

        public override string NodeName
        {
            get { return NODE_NAME; }
        }

        public DeploymentPageGenerationMode DeploymentPageGenerationMode
        {
            get { return _deploymentPageGenerationMode; }
            set { _deploymentPageGenerationMode = value; }
        }

        public string DeploymentPageTemplate
        {
            get { return _deploymentPageTemplate; }
            set { _deploymentPageTemplate = value; }
        }

        public DeploymentPageOutputMode DeploymentPageOutputMode
        {
            get { return _deploymentPageOutputMode; }
            set { _deploymentPageOutputMode = value; }
        }

        public string DeploymentPageFile
        {
            get { return _deploymentPageFile; }
            set { _deploymentPageFile = value; }
        }

        public bool SignManifests
        {
            get { return _signManifests; }
            set { _signManifests = value; }
        }

        public string SigningCertificate
        {
            get { return _signingCertificate; }
            set { _signingCertificate = value; }
        }

        public string SigningCertificatePwd
        {
            get { return _signingCertificatePwd; }
            set { _signingCertificatePwd = value; }
        }

        public string SigningCertificateTimestamp
        {
            get { return _signingCertificateTimestamp; }
            set { _signingCertificateTimestamp = value; }
        }

        public override void Load(XmlElement settingsNode)
        {
            // The page file is read with LoadString, but the template and certificate are read
            // with LoadPath. Save pairs them the same way with SaveString and SavePath, so each
            // attribute's load and save helpers must stay matched when fields are added.
            _deploymentPageFile = LoadString(settingsNode, DEPLOYMENT_PAGE_FILE_ATTRIBUTE);
            _deploymentPageTemplate = LoadPath(settingsNode, DEPLOYMENT_PAGE_TEMPLATE_ATTRIBUTE);
            _deploymentPageGenerationMode = LoadEnum(settingsNode, DEPLOYMENT_PAGE_GENERATION_MODE_ATTRIBUTE, DeploymentPageGenerationMode.Always);
            _deploymentPageOutputMode = LoadEnum(settingsNode, DEPLOYMENT_PAGE_OUTPUT_MODE_ATTRIBUTE, DeploymentPageOutputMode.SameAsApplication);

            _signingCertificate = LoadPath(settingsNode, SIGNING_CERTIFICATE_ATTRIBUTE);
            // The attribute is read as stored and only then decrypted. Text that fails to decrypt
            // comes back unchanged, so a file written where DPAPI was unavailable still loads.
            _signingCertificatePwd = UnprotectPwd(LoadString(settingsNode, SIGNING_CERTIFICATE_PWD_ATTRIBUTE));
            _signingCertificateTimestamp = LoadString(settingsNode, SIGNING_CERTIFICATE_TIMESTAMP_ATTRIBUTE);
            _signManifests = LoadBoolean(settingsNode, SIGN_MANIFESTS_ATTRIBUTE, true);
        }

        public override void Save(XmlElement settingsNode)
        {
            SaveString(settingsNode, DEPLOYMENT_PAGE_FILE_ATTRIBUTE, _deploymentPageFile);
            SavePath(settingsNode, DEPLOYMENT_PAGE_TEMPLATE_ATTRIBUTE, _deploymentPageTemplate);
            SaveValue(settingsNode, DEPLOYMENT_PAGE_OUTPUT_MODE_ATTRIBUTE, _deploymentPageOutputMode);
            SaveValue(settingsNode, DEPLOYMENT_PAGE_GENERATION_MODE_ATTRIBUTE, _deploymentPageGenerationMode);

            SavePath(settingsNode, SIGNING_CERTIFICATE_ATTRIBUTE, _signingCertificate);
            // The value is encrypted again on every save. A password that came through the
            // fallback in UnprotectPwd is therefore written back encrypted wherever DPAPI is
            // available.
            SaveString(settingsNode, SIGNING_CERTIFICATE_PWD_ATTRIBUTE, ProtectPwd(_signingCertificatePwd));
            SaveString(settingsNode, SIGNING_CERTIFICATE_TIMESTAMP_ATTRIBUTE, _signingCertificateTimestamp);
            SaveValue(settingsNode, SIGN_MANIFESTS_ATTRIBUTE, _signManifests);
        }

        /// <summary>
        /// Encrypts the password for the current user (DPAPI), so the file does not hold it as
        /// text. Where the platform has no DPAPI the text is written as it is.
        /// </summary>
        private static string ProtectPwd(string pwd)
        {
            try
            {
                // The password becomes UTF-8 bytes, is protected with no extra entropy under the
                // current-user scope, and is then Base64-encoded so the bytes fit in an XML
                // attribute.
                return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(pwd), null, DataProtectionScope.CurrentUser));
            }
            catch (PlatformNotSupportedException)
            {
                // Only PlatformNotSupportedException is caught, so any other error from Protect
                // propagates out of Save.
                return pwd;
            }
        }

        /// <summary>
        /// Text that does not decrypt, such as a password written by an earlier version, is the
        /// password itself.
        /// </summary>
        private static string UnprotectPwd(string text)
        {
            try
            {
                // Reverses ProtectPwd step for step: Base64 decode, unprotect with the same null
                // entropy and scope, then UTF-8 decode.
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(text), null, DataProtectionScope.CurrentUser));
            }
            catch (Exception)
            {
                // Every exception is caught here. Text that is not Base64 throws FormatException,
                // and data protected by another user fails to decrypt; in both cases the stored
                // text becomes the password. Example: the stored value "secret" is six characters
                // and not valid Base64, so "secret" is returned.
                return text;
            }
        }

        public override void Validate(ValidationErrorCollection errors)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

    }
}
