/*
 * Reports whether a manifest file reference carries any registration-free COM classes, proxy stubs
 * or type libraries.
 */
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;

namespace ZaldaRo.ManifestBuilder
{
    public static class ExtensionMethods
    {
        public static bool HasRegFreeComData(this FileReference fileRef)
        {
            return fileRef.ComClasses != null || fileRef.ProxyStubs != null || fileRef.TypeLibs != null;
        }
    }
}
