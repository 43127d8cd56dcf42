/*
 * Holds the settings shared by manifest builders: names and version, output locations, install
 * options, and the certificate data used for signing. ManifestBuilder reads SignManifests, the
 * certificate fields and IgnoreWarnings, and the deployment builder reads the rest while filling
 * its manifest. All values are plain read-write properties with no checking.
 */
using System;
using System.Security;

namespace ZaldaRo.ManifestBuilder
{
  public class ManifestDescriptor
  {
    private string _applicationName;
    private string _suiteName;
    private string _productVersion;
    private string _buildDirectory;
    private string _manifestFilename;
    private bool _createDesktopShortcut;
    private string _description;
    /// <summary>
    /// Signing is on by default, so the deployment Validate demands a certificate file unless this
    /// is turned off.
    /// </summary>
    private bool _signManifests = true;
    private string _signingCertificateFile;
    /// <summary>
    /// The password stays a SecureString and is handed to SecurityUtilities.SignFile as is.
    /// </summary>
    private SecureString _signingCertificatePwd;
    private Uri _signingCertificateTimestamp;
    /// <summary>
    /// Culture and ProcessorArchitecture default to neutral and msil and go straight into the
    /// deployment manifest's assembly identity.
    /// </summary>
    private string _culture = "neutral";
    private string _processorArchitecture = "msil";
    private string _publishDirectory;
    /// <summary>
    /// UseDotDeploy becomes the deployment manifest's MapFileExtensions.
    /// </summary>
    private bool _useDotDeploy;
    /// <summary>
    /// When true, warnings alone no longer make ContainsErrors stop a build; errors still do.
    /// </summary>
    private bool _ignoreWarnings;

    public string ApplicationName
    {
      get { return _applicationName; }
      set { _applicationName = value; }
    }

    public string SuiteName
    {
      get { return _suiteName; }
      set { _suiteName = value; }
    }

    public string ProductVersion
    {
      get { return _productVersion; }
      set { _productVersion = value; }
    }

    public string BuildDirectory
    {
      get { return _buildDirectory; }
      set { _buildDirectory = value; }
    }

    public string ManifestFilename
    {
      get { return _manifestFilename; }
      set { _manifestFilename = value; }
    }

    public bool CreateDesktopShortcut
    {
      get { return _createDesktopShortcut; }
      set { _createDesktopShortcut = value; }
    }

    public string Description
    {
      get { return _description; }
      set { _description = value; }
    }

    public bool SignManifests
    {
      get { return _signManifests; }
      set { _signManifests = value; }
    }

    public string SigningCertificateFile
    {
      get { return _signingCertificateFile; }
      set { _signingCertificateFile = value; }
    }

    public SecureString SigningCertificatePwd
    {
      get { return _signingCertificatePwd; }
      set { _signingCertificatePwd = value; }
    }

    public Uri SigningCertificateTimestamp
    {
      get { return _signingCertificateTimestamp; }
      set { _signingCertificateTimestamp = value; }
    }

    public string Culture
    {
      get { return _culture; }
      set { _culture = value; }
    }

    public string ProcessorArchitecture
    {
      get { return _processorArchitecture; }
      set { _processorArchitecture = value; }
    }

    public string PublishDirectory
    {
      get { return _publishDirectory; }
      set { _publishDirectory = value; }
    }

    public bool UseDotDeploy
    {
      get { return _useDotDeploy; }
      set { _useDotDeploy = value; }
    }

    public bool IgnoreWarnings
    {
      get { return _ignoreWarnings; }
      set { _ignoreWarnings = value; }
    }

  }
}
