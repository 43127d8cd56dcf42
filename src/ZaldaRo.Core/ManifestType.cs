/*
 * Labels a manifest as Application or Deployment, with explicit values 1 and 2.
 */
namespace ZaldaRo.Core
{
    public enum ManifestType
    {
        Application = 0x01,
        Deployment = 0x02
    }
}
