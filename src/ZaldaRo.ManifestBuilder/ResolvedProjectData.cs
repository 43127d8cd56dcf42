/*
 * Both auto-properties are null until a caller assigns them.
 */
namespace ZaldaRo.ManifestBuilder
{
    public class ResolvedProjectData
    {
        public string ProcessorArchitecture { get; set; }
        public string ApplicationVersion { get; set; }
    }
}
