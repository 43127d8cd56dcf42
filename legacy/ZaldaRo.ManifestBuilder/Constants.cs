/*
 * Holds the default deployment page template file name, the names of the temporary build
 * directories, message fragments pointing users to build preferences, and the .deploy extension.
 */
namespace ZaldaRo.ManifestBuilder
{
    internal static class Constants
    {
        public const string DEFAULT_DEPLOYMENT_PAGE_TEMPLATE = @"installApp.htm";
        public const string APP_TEMP_DIR_NAME = "CmDepBuildDir";
        public const string DEP_TEMP_DIR_NAME = "CmAppBuildDir";
        public const string ENABLE_OVERWRITING = "enable overwriting in File -> Preferences -> Build Options";
        public const string ENABLE_CREATE_MISSING_DIRS = "enable 'Create output directories' in File -> Preferences -> Build Options";
        public const string DOT_DEPLOY = ".deploy";
    }
}
