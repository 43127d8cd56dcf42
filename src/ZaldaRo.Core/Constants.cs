/*
 * Holds the macro opening and closing delimiters and the application name as constants.
 */
namespace ZaldaRo.Core
{
    public class Constants
    {
        public const string MACRO_OPEN = "<";
        public const string MACRO_CLOSE = ">";

        public const string APP_NAME = "ZaldaRo";
    }
}
