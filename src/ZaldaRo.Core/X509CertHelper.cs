using System.Security.Cryptography.X509Certificates;

namespace ZaldaRo.Core
{
    public static class X509CertHelper
    {
        /// <summary>
        /// Looks in the current user's personal store; null when no certificate has the thumbprint.
        /// </summary>
        public static X509Certificate2 GetSigningCertificate(string thumbprint)
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            try
            {
                store.Open(OpenFlags.ReadOnly);
                var found = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);
                return found.Count > 0 ? found[0] : null;
            }
            finally
            {
                store.Close();
            }
        }
    }
}
