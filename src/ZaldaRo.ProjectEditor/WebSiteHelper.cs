/*
 * Opens pages of the product website through Process.Start, each address built by appending a
 * relative path to Domain.
 */
using System.Diagnostics;
namespace ZaldaRo.ProjectEditor
{
    public static class WebSiteHelper
    {
        public static string LIVE_DOMAIN = "http://www.zaldaro.example/";
        public static string TEST_DOMAIN = "http://localhost/zaldaro.example/";

        /// <summary>
        /// Domain returns LIVE_DOMAIN, so assigning that public field at run time changes the
        /// address used by every method here.
        /// </summary>
        private static string Domain
        {
            get
            {
                return LIVE_DOMAIN;
            }
        }

        public static void ContactSupport()
        {
            bool isEval;
            // Only the activation code goes into the support address; the evaluation flag is
            // discarded.
            string activationCode = Quamevan.GetActivationCode(out isEval);

            var version = "2.12";

            Process.Start(string.Format(Domain + "support/main.php?version={0}&code={1}", version, activationCode));
        }

        public static void BuyActivationCode()
        {
            Process.Start(Domain + "purchase.php");
        }

        public static void OnlineHelp()
        {
            Process.Start(Domain + "documentation/browser.php");
        }

        internal static void OnlineQuickStart()
        {
            Process.Start(Domain + "documentation/quickStart.php");
        }

        internal static void ContextHelp(string context)
        {
            // The context string is placed as the page query value exactly as given.
            Process.Start(string.Format(Domain + "documentation/browser.php?page={0}", context));
        }

        internal static void OnlineCommandLineGuide()
        {
            Process.Start(Domain + "documentation/commandLine.php");
        }
    }
}
