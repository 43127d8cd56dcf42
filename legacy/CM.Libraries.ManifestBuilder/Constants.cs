/*
 * Shared string constants: a default deployment page template file name, two temporary build
 * directory names, two text fragments naming preferences under File -> Preferences -> Build
 * Options, and a file suffix.
 */
namespace CM.Libraries.ManifestBuilder {
    static class Constants {
        public const string DEFAULT_DEPLOYMENT_PAGE_TEMPLATE = "installApp.htm";
        public const string APP_TEMP_DIR_NAME = "CmDepBuildDir";
        public const string DEP_TEMP_DIR_NAME = "CmAppBuildDir";

        public const string ENABLE_OVERWRITING = "enable overwriting in File -> Preferences -> Build Options";
        public const string ENABLE_CREATE_MISSING_DIRS = "enable 'Create output directories' in File -> Preferences -> Build Options";
        public const string DOT_DEPLOY = ".deploy";        
    }
}
