/*
 * Holds the deployment-page and manifest-signing options as attributes of one settings element.
 * Load reads every value and Save writes every value, both through the base class's typed helpers.
 * Each attribute name is a private constant shared by Load and Save, so a value that is written is
 * found again under the same name. The certificate password is the only value changed on the way:
 * Save passes it through ProtectPwd and Load passes it through UnprotectPwd. Defaults come from
 * two places: the field initialisers apply before Load, and Load's fallbacks apply when an
 * attribute is missing.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using ZaldaRo.Core;

namespace ZaldaRo.Configuration
{
    public class BuildSettings : SettingsNode
    {
        /// <summary>
        /// Public so callers can name this node without an instance, as ProjectUserOptionsFile does
        /// with its own node's constant.
        /// </summary>
        public const string NODE_NAME = "BuildSettings";

        public BuildSettings(SettingsFile file)
            : base(file) { }

        #region SettingsNode Members
        public override string NodeName
        {
            get { return NODE_NAME; }
        }
        #endregion

        #region DeploymentPageGenerationMode
        private const string DEPLOYMENT_PAGE_GENERATION_MODE_ATTRIBUTE = "DeploymentPageGenerationMode";
        private DeploymentPageGenerationMode _deploymentPageGenerationMode;

        /// <summary>
        /// Starts as the enum's zero value until Load runs; Load substitutes Auto when the
        /// attribute is absent.
        /// </summary>
        public DeploymentPageGenerationMode DeploymentPageGenerationMode
        {
            get { return _deploymentPageGenerationMode; }
            set { _deploymentPageGenerationMode = value; }
        }
        #endregion

        #region DeploymentPageTemplate
        private const string DEPLOYMENT_PAGE_TEMPLATE_ATTRIBUTE = "DeploymentPageTemplate";
        /// <summary>
        /// Set by Load through LoadPath and saved through SavePath, unlike the plain-string
        /// DeploymentPageFile.
        /// </summary>
        private string _deploymentPageTemplate = "";

        public string DeploymentPageTemplate
        {
            get { return _deploymentPageTemplate; }
            set { _deploymentPageTemplate = value; }
        }
        #endregion

        #region DeploymentPageOutputMode
        private const string DEPLOYMENT_PAGE_OUTPUT_MODE_ATTRIBUTE = "DeploymentPageOutputMode";
        private DeploymentPageOutputMode _deploymentPageOutputMode;

        /// <summary>
        /// Before Load this holds the enum's zero value; Load falls back to Auto
        /// when the attribute is missing.
        /// </summary>
        public DeploymentPageOutputMode DeploymentPageOutputMode
        {
            get { return _deploymentPageOutputMode; }
            set { _deploymentPageOutputMode = value; }
        }
        #endregion

        #region DeploymentPageFile
        private const string DEPLOYMENT_PAGE_FILE_ATTRIBUTE = "DeploymentPageFile";
        private string _deploymentPageFile = "";

        public string DeploymentPageFile
        {
            get { return _deploymentPageFile; }
            set { _deploymentPageFile = value; }
        }
        #endregion

        #region SignManifests
        private const string SIGN_MANIFESTS_ATTRIBUTE = "SignManifests";
        /// <summary>
        /// True both here and as Load's fallback, so a new object and a file without the attribute
        /// agree.
        /// </summary>
        private bool _signManifests = true;

        public bool SignManifests
        {
            get { return _signManifests; }
            set { _signManifests = value; }
        }
        #endregion

        #region SigningCertificateType
        private const string SIGNING_CERTIFICATE_TYPE_ATTRIBUTE = "SigningCertificateType";
        private SigningCertificateType _signingCertificateType;

        /// <summary>
        /// Before Load this is the enum's zero value; after Load a missing attribute gives File.
        /// </summary>
        public SigningCertificateType SigningCertificateType
        {
            get { return _signingCertificateType; }
            set { _signingCertificateType = value; }
        }
        #endregion

        #region SigningCertificate
        private const string SIGNING_CERTIFICATE_ATTRIBUTE = "SigningCertificate";
        /// <summary>
        /// A path value, read and written through the path helpers, unlike the thumbprint and
        /// display string.
        /// </summary>
        private string _signingCertificate = "";

        public string SigningCertificate
        {
            get { return _signingCertificate; }
            set { _signingCertificate = value; }
        }
        #endregion

        #region SigningCertificateThumbprint
        private const string SIGNING_CERTIFICATE_THUMBPRINT_ATTRIBUTE = "SigningCertificateThumbprint";
        private string _signingCertificateThumbprint = "";

        public string SigningCertificateThumbprint
        {
            get { return _signingCertificateThumbprint; }
            set { _signingCertificateThumbprint = value; }
        }
        #endregion

        #region SigningCertificateDisplayString
        private const string SIGNING_CERTIFICATE_DISPLAY_STRING_ATTRIBUTE = "SigningCertificateDisplayString";
        private string _signingCertificateDisplayString = "";

        public string SigningCertificateDisplayString
        {
            get { return _signingCertificateDisplayString; }
            set { _signingCertificateDisplayString = value; }
        }
        #endregion

        #region SigningCertificatePwd
        private const string SIGNING_CERTIFICATE_PWD_ATTRIBUTE = "SigningCertificatePwd";
        private string _signingCertificatePwd = "";

        /// <summary>
        /// Held in the settings file encrypted for the current user; see ProtectPwd.
        /// </summary>
        public string SigningCertificatePwd
        {
            get { return _signingCertificatePwd; }
            set { _signingCertificatePwd = value; }
        }
        #endregion

        #region SigningCertificateTimestamp
        private const string SIGNING_CERTIFICATE_TIMESTAMP_ATTRIBUTE = "SigningCertificateTimestamp";
        private string _signingCertificateTimestamp = "";

        public string SigningCertificateTimestamp
        {
            get { return _signingCertificateTimestamp; }
            set { _signingCertificateTimestamp = value; }
        }
        #endregion

        #region SigningCertificateForceSha1
        private const string SIGNING_CERTIFICATE_FORCE_SHA1_ATTRIBUTE = "SigningCertificateForceSha1";
        /// <summary>
        /// Starts true and falls back to true in Load, the same pattern as SignManifests.
        /// </summary>
        private bool _signingCertificateForceSha1 = true;

        public bool SigningCertificateForceSha1
        {
            get { return _signingCertificateForceSha1; }
            set { _signingCertificateForceSha1 = value; }
        }
        #endregion

        /// <summary>
        /// Overwrites every field from the element's attributes. Only the enum and boolean reads
        /// pass an explicit fallback for a missing attribute. Example: an element with only
        /// SignManifests="false" gives SignManifests false, SigningCertificateType File and both
        /// page modes Auto.
        /// </summary>
        public override void Load(XmlElement settingsNode)
        {
            _deploymentPageFile = LoadString(settingsNode, DEPLOYMENT_PAGE_FILE_ATTRIBUTE);
            _deploymentPageTemplate = LoadPath(settingsNode, DEPLOYMENT_PAGE_TEMPLATE_ATTRIBUTE);
            _deploymentPageGenerationMode = LoadEnum<DeploymentPageGenerationMode>(settingsNode, DEPLOYMENT_PAGE_GENERATION_MODE_ATTRIBUTE, DeploymentPageGenerationMode.Auto);
            _deploymentPageOutputMode = LoadEnum<DeploymentPageOutputMode>(settingsNode, DEPLOYMENT_PAGE_OUTPUT_MODE_ATTRIBUTE, DeploymentPageOutputMode.Auto);

            _signingCertificate = LoadPath(settingsNode, SIGNING_CERTIFICATE_ATTRIBUTE);
            _signingCertificateThumbprint = LoadString(settingsNode, SIGNING_CERTIFICATE_THUMBPRINT_ATTRIBUTE);
            _signingCertificateDisplayString = LoadString(settingsNode, SIGNING_CERTIFICATE_DISPLAY_STRING_ATTRIBUTE);
            // Decrypts before storing, so the property holds the decrypted text that Save will
            // encrypt again. Dropping this call would hand callers the base64 ciphertext.
            _signingCertificatePwd = UnprotectPwd(LoadString(settingsNode, SIGNING_CERTIFICATE_PWD_ATTRIBUTE));
            _signingCertificateTimestamp = LoadString(settingsNode, SIGNING_CERTIFICATE_TIMESTAMP_ATTRIBUTE);
            _signManifests = LoadBoolean(settingsNode, SIGN_MANIFESTS_ATTRIBUTE, true);
            _signingCertificateType = LoadEnum<SigningCertificateType>(settingsNode, SIGNING_CERTIFICATE_TYPE_ATTRIBUTE, SigningCertificateType.File);
            _signingCertificateForceSha1 = LoadBoolean(settingsNode, SIGNING_CERTIFICATE_FORCE_SHA1_ATTRIBUTE, true);
        }

        /// <summary>
        /// Writes the same attributes that Load reads, under the same constants. The order differs
        /// from Load's, but Load looks each attribute up by name, so the order has no effect.
        /// </summary>
        public override void Save(XmlElement settingsNode)
        {
            SaveString(settingsNode, DEPLOYMENT_PAGE_FILE_ATTRIBUTE, _deploymentPageFile);
            SavePath(settingsNode, DEPLOYMENT_PAGE_TEMPLATE_ATTRIBUTE, _deploymentPageTemplate);

            SaveValue(settingsNode, DEPLOYMENT_PAGE_OUTPUT_MODE_ATTRIBUTE, _deploymentPageOutputMode);
            SaveValue(settingsNode, DEPLOYMENT_PAGE_GENERATION_MODE_ATTRIBUTE, _deploymentPageGenerationMode);

            SavePath(settingsNode, SIGNING_CERTIFICATE_ATTRIBUTE, _signingCertificate);
            SaveString(settingsNode, SIGNING_CERTIFICATE_THUMBPRINT_ATTRIBUTE, _signingCertificateThumbprint);
            SaveString(settingsNode, SIGNING_CERTIFICATE_DISPLAY_STRING_ATTRIBUTE, _signingCertificateDisplayString);
            // Only the password is transformed on the way out. Because the field holds the
            // decrypted value, repeated Saves never encrypt the ciphertext a second time.
            SaveString(settingsNode, SIGNING_CERTIFICATE_PWD_ATTRIBUTE, ProtectPwd(_signingCertificatePwd));
            SaveString(settingsNode, SIGNING_CERTIFICATE_TIMESTAMP_ATTRIBUTE, _signingCertificateTimestamp);
            SaveValue(settingsNode, SIGN_MANIFESTS_ATTRIBUTE, _signManifests);
            SaveValue(settingsNode, SIGNING_CERTIFICATE_TYPE_ATTRIBUTE, _signingCertificateType);
            SaveValue(settingsNode, SIGNING_CERTIFICATE_FORCE_SHA1_ATTRIBUTE, _signingCertificateForceSha1);
        }

        /// <summary>
        /// Encrypts the password for the current user (DPAPI), so the file does not hold it as
        /// text. Where the platform has no DPAPI the text is written as it is.
        /// </summary>
        private static string ProtectPwd(string pwd)
        {
            try
            {
                // Converts the text to UTF-8 bytes, encrypts them under the current user's key
                // with no extra entropy, then base64-encodes the result so the binary data fits in
                // an XML attribute. UnprotectPwd undoes these steps in reverse with the same null
                // entropy and scope.
                return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(pwd), null, DataProtectionScope.CurrentUser));
            }
            catch (PlatformNotSupportedException)
            {
                // Only PlatformNotSupportedException is caught here. The unchanged text is
                // written, and on the next Load UnprotectPwd fails to decode or decrypt it and
                // returns it as it is.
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
                // Any failure falls through to the catch: text that is not base64, or that does
                // not decrypt for this user. So a file saved by one user and opened by another
                // yields the stored base64 text as the password.
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(text), null, DataProtectionScope.CurrentUser));
            }
            catch (Exception)
            {
                // Catching every exception type lets plain-text and encrypted passwords share one
                // attribute.
                return text;
            }
        }

        public override void Validate(ValidationErrorCollection errors)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
