namespace CM.Libraries.ManifestBuilder {
    /// <summary>
    /// Exposed class containing data for generating the application manifest file.
    /// </summary>
    public class ResolvedProjectData {
        /// <summary>
        /// Both values stay null until assigned; there is no default architecture or version.
        /// </summary>
        public string ProcessorArchitecture { get; set; }
        public string ApplicationVersion { get; set; }
    }
}
