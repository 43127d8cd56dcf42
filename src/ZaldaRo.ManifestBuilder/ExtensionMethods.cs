/*
 * Reports whether a manifest file reference carries registration-free COM data: true when any of
 * its class, proxy-stub or type library collections is non-null.
 */
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;

namespace ZaldaRo.ManifestBuilder;

public static class ExtensionMethods
{
    public static bool HasRegFreeComData(this FileReference fileRef)
    {
        return (fileRef.ComClasses != null || fileRef.ProxyStubs != null || fileRef.TypeLibs != null);
    }
}
