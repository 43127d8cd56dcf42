/*
 * Fixed strings shared within the assembly: a default page template file name, two temporary build
 * directory names and a file extension.
 */
namespace ZaldaRo.ManifestBuilder
{
    internal static class Constants
    {
        public const string DEFAULT_DEPLOYMENT_PAGE_TEMPLATE = "installApp.htm";
        public const string APP_TEMP_DIR_NAME = "CmDepBuildDir";
        public const string DEP_TEMP_DIR_NAME = "CmAppBuildDir";
        /// <summary>
        /// Worded as instructions that name a menu path under build preferences.
        /// </summary>
        public const string ENABLE_OVERWRITING = "enable overwriting in File -> Preferences -> Build Options";
        public const string ENABLE_CREATE_MISSING_DIRS = "enable 'Create output directories' in File -> Preferences -> Build Options";
        public const string DOT_DEPLOY = ".deploy";
    }
}
