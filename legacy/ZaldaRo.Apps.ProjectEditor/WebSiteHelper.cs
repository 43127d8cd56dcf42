/*
 * Opens pages of the product web site with Process.Start, which hands each URL to the system's
 * default handler. Every URL starts with Domain, which returns LIVE_DOMAIN. LIVE_DOMAIN is a
 * writable static field, so a change made elsewhere affects every later URL.
 */
using System;
using System.Diagnostics;

namespace ZaldaRo.Apps.ProjectEditor
{
    public static class WebSiteHelper
    {
        public static String LIVE_DOMAIN = "http://www.product-site.example/";
        public static String TEST_DOMAIN = "http://localhost/product-site.example/";

        static String Domain
        {
            get
            {
                return LIVE_DOMAIN;
            }
        }

        public static void ContactSupport()
        {
            bool evaluationMode;
            // Only the activation code is used here, and the evaluation flag is ignored.
            String activationCode = Quamevan.GetActivationCode(out evaluationMode);
            String version = "2.12";

            // The domain is joined to the format string before formatting. For example, activation
            // code ABC gives Domain + "support/main.php?version=2.12&code=ABC".
            String url = String.Format(Domain + "support/main.php?version={0}&code={1}", version, activationCode);
            Process.Start(url);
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

        internal static void ContextHelp(String context)
        {
            // For example, the context "preferences" opens Domain +
            // "documentation/browser.php?page=preferences". The context is inserted as it is, with
            // no escaping.
            Process.Start(String.Format(Domain + "documentation/browser.php?page={0}", context));
        }

        internal static void OnlineCommandLineGuide()
        {
            Process.Start(Domain + "documentation/commandLine.php");
        }
    }
}
