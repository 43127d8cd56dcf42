using System;
using System.Windows.Forms;

namespace ZaldaRo.ProjectEditor
{
    // ReSharper disable once InconsistentNaming
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Attached before the first form runs so its UI-thread exceptions reach the handler.
            Application.ThreadException += FrmMain.Application_ThreadException;

            // Only the first argument is used, as the project file.
            if (args.Length > 0) {
                Application.Run(new FrmMain(args[0]));
            }
            else {
                Application.Run(new FrmMain());
            }
        }
    }
}
