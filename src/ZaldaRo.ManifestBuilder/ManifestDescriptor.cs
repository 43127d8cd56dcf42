/*
 * Holds the settings shared by manifest builders; the constructor turns signing on and sets
 * culture neutral and architecture msil, which the deployment builder passes into the manifest's
 * assembly identity.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace ZaldaRo.ManifestBuilder;

public abstract class ManifestDescriptor
{
    protected ManifestDescriptor()
    {
        SignManifests = true;
        Culture = "neutral";
        ProcessorArchitecture = "msil";
    }

    public string Publisher { get; set; }
    public string ApplicationName { get; set; }
    public string ProductName { get; set; }
    public string SuiteName { get; set; }
    public string ProductVersion { get; set; }
    public string BuildDirectory { get; set; }

    public string ManifestFilename { get; set; }
    public bool CreateDesktopShortcut { get; set; }
    public string Description { get; set; }

    public bool SignManifests { get; set; }
    public X509Certificate2 SigningCertificate { get; set; }
    public Uri SigningCertificateTimestamp { get; set; }
    /// <summary>
    /// Read by SignManifest, which then clears the certificate's signature algorithm friendly name
    /// before signing.
    /// </summary>
    public bool SigningCertificateForceSha1 { get; set; }

    public string Culture { get; set; }
    public string ProcessorArchitecture { get; set; }

    public string PublishDirectory { get; set; }
    public bool UseDotDeploy { get; set; }
    public bool IgnoreWarnings { get; set; }

    public string SupportUrl { get; set; }
    public string ErrorUrl { get; set; }
}
