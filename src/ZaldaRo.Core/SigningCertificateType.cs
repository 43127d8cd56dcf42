namespace ZaldaRo.Core
{
    /// <summary>
    /// File signs with a certificate from a .pfx file; UseStoredCertificate with one from the
    /// certificate store, found by its thumbprint.
    /// </summary>
    public enum SigningCertificateType
    {
        NoCertificate,
        File,
        UseStoredCertificate
    }
}
