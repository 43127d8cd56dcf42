/*
 * Checks and activates the application licence through the quamevan.DNA API. The static
 * constructor points the API at the licence file before any member runs. CheckLicence compares the
 * hash of DNA.DLL with a fixed code and reads the activation and evaluation parameters. If both
 * are empty it runs the activation window, and then it calls ActivateNow, which calls
 * DNA_ProtectionOK and reads its return value. During a reactivation in evaluation mode, the
 * licence file and its backup are moved to temporary names before that call and moved back if it
 * fails or throws.
 */
using System;
using System.Windows.Forms;
using System.IO;
using ZaldaRo.Libraries.Core;
using BrisaLin.Presentation.Controls;
using System.Globalization;

namespace ZaldaRo.Apps.ProjectEditor
{
    // ReSharper disable once InconsistentNaming
    internal static class Quamevan
    {
        public static string CheckCode()
        {
            return "49A439FFA933B52EB64F482246E8213D";
        }

        // check integrity of the DLL-file !
        public static bool CheckMD5()
        {
            // MD5File returns an empty string when the file is missing. The message is then shown,
            // and the comparison below still fails, so the method returns false.
            string MD5 = quamevan.DNA.MD5File(System.Windows.Forms.Application.StartupPath + "\\DNA.DLL");

            if (MD5 == "")
            {
                MessageBox.Show("DNA.DLL file was not found.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return MD5 == CheckCode();
        }

        // Use the API
        public static int DNA_ProtectionOK_API()
        {
            int Mode = 1;
            int Status = 0;

            return quamevan.DNA.DNA_ProtectionOK("YOUR-DNA-PROTECTION-KEY",
                Mode,
                Status);
        }

        // CDM-filepath
        static Quamevan()
        {
            // Sets the licence file path before any API call in this class, because a static
            // constructor runs before the first member is used.
            quamevan.DNA.DNA_SetCDMPathName(FileManager.GetSpecialFilename(SpecialFiles.zaldaRoLicense));
        }

        /// <summary>
        /// Checks the licence of the application.
        /// </summary>
        /// <param name="evaluationMode">Returns true if the application is in evaluation mode.</param>
        /// <returns>True if the licence is valid, else False.</returns>
        public static bool CheckLicence(out bool evaluationMode)
        {
            bool firstlaunch = false;
            evaluationMode = false;

            if (!CheckMD5())
            {
                BrisaLinMessageBox.ShowError("Error checking license. If the problem persists, please contact BrisaLin Software quoting error code 400.");
                return false;
            }

            //Language
            quamevan.DNA.DNA_SetLanguage(0);

            string activationCode = quamevan.DNA.DNA_Param("ACTIVATION_CODE");
            string evalCode = quamevan.DNA.DNA_Param("EVAL_CODE");


            // Both parameters must be empty to count as a first launch, which starts the
            // activation window.
            if ((String.IsNullOrEmpty(activationCode)) & (String.IsNullOrEmpty(evalCode)))
            {
                // cdm does not exists
                firstlaunch = true;

                // activation frame
                if (!FrmLicenseCheck.ActivateApp())
                {
                    return false;
                }

            }

            if (!ActivateNow(ref evaluationMode, false))
            {
                return false;
            }

            // This applies only on later launches in evaluation mode. The evaluation flag becomes
            // false when ShowRestrictions returns true.
            if (evaluationMode && !firstlaunch)
            {
                evaluationMode = !FrmLicenseCheck.ShowRestrictions();
            }

            return true;
        }

        public static DateTime GetExpiryDate()
        {
            string experyDate = quamevan.DNA.DNA_Param("EXPIRY_DATE");

            // Expects the exact form MM/dd/yyyy, for example 03/15/2024, and throws if the
            // parameter is in any other form.
            return DateTime.ParseExact(experyDate, "MM/dd/yyyy", CultureInfo.InvariantCulture);
        }

        public static string GetActivationCode(out bool evaluationMode)
        {
            evaluationMode = false;

            string evalCode = quamevan.DNA.DNA_Param("EVAL_CODE");
            // Evaluation mode means EVAL_CODE is exactly "1". Any other value, including an empty
            // one, counts as not evaluating.
            if (evalCode == "1")
            {
                evaluationMode = true;
            }

            string activationCode = quamevan.DNA.DNA_Param("ACTIVATION_CODE");

            return activationCode;
        }

        public static bool ActivateNow(ref bool evaluationMode, bool reactivate)
        {


            if (!CheckMD5())
            {
                BrisaLinMessageBox.ShowError("Error checking license. If the problem persists, please contact BrisaLin Software quoting error code 400.");
                return false;
            }

            //Language
            quamevan.DNA.DNA_SetLanguage(0);

            // The activation code is read before the protection call, so the check after that call
            // sees the state from before activation.
            string activationCode = quamevan.DNA.DNA_Param("ACTIVATION_CODE");

            string evalCode = quamevan.DNA.DNA_Param("EVAL_CODE");
            bool wasInEvalMode = evalCode == "1";

            if (wasInEvalMode)
            {
                if (reactivate)
                {
                    // Moves the licence and backup files to their temporary names, so the
                    // protection call runs without them.
                    CreateTempFiles();
                }
            }

            // Ret starts at 1 so that, if the API call throws, the finally block still sees a
            // failure and restores the moved files before the exception spreads.
            int Ret = 1;
            try
            {
                Ret = DNA_ProtectionOK_API();
            }
            finally
            {
                if (Ret > 0)
                {
                    if (wasInEvalMode)
                    {
                        if (reactivate)
                        {
                            ReplaceTempFiles();
                        }
                    }
                }
            }

            // A return of 98 fails silently, with no message.
            if (Ret == 98)
            {
                return false;
            }

            // Any other value above zero is an error, and DNA_Error gives its text for the
            // message. Zero or less continues as success.
            if (Ret > 0)
            {
                //message is the error message description
                string message = quamevan.DNA.DNA_Error(Ret);

                BrisaLinMessageBox.ShowError(string.Format("Software could not be activated. {0}. ", message) +
                    "If the problem persists, please contact BrisaLin Software " +
                    string.Format("quoting error code {0}.", Ret));
                return false;
            }

            evaluationMode = quamevan.DNA.DNA_Param("EVAL_CODE") == "1";
            // If the flag is now "1" and there was no activation code before the call, an
            // evaluation has just started. For example, when the user allows contact, the tag
            // "AllowEvalContact:True;" is stored against the new activation code.
            if (evaluationMode && String.IsNullOrEmpty(activationCode))
            {
                // Evaluation started
                DlgStartEvaluation dlg = new DlgStartEvaluation();
                dlg.ShowDialog();

                // save additional info
                string tag = "AllowEvalContact:" + dlg.AllowContact.ToString() + ";";

                // save additional info in the CDM file
                quamevan.DNA.DNA_InfoTag(
                    "YOUR-DNA-PROTECTION-KEY",
                    quamevan.DNA.DNA_Param("ACTIVATION_CODE"),
                    tag);
            }

            return true;
        }

        private static void ReplaceTempFiles()
        {
            string bakFile, tempBakFile, cdmFile, tempCdmFile;

            GetFileNames(out bakFile, out tempBakFile, out cdmFile, out tempCdmFile);

            if (File.Exists(tempBakFile))
            {
                // Moves a file back only if it exists under its temporary name.
                File.Move(tempBakFile, bakFile);
            }

            if (File.Exists(tempCdmFile))
            {
                File.Move(tempCdmFile, cdmFile);
            }
        }

        private static void CreateTempFiles()
        {
            string bakFile, tempBakFile, cdmFile, tempCdmFile;

            GetFileNames(out bakFile, out tempBakFile, out cdmFile, out tempCdmFile);

            // File.Move fails when its target exists, so any leftover temporary file is deleted
            // before the real file is moved onto that name.
            if (File.Exists(tempBakFile))
            {
                File.Delete(tempBakFile);
            }

            if (File.Exists(bakFile))
            {
                File.Move(bakFile, tempBakFile);
            }

            if (File.Exists(tempCdmFile))
            {
                File.Delete(tempCdmFile);
            }

            if (File.Exists(cdmFile))
            {
                File.Move(cdmFile, tempCdmFile);
            }
        }

        private static void GetFileNames(out string bakFile, out string tempBakFile, out string cdmFile, out string tempCdmFile)
        {
            // The live and temporary paths of the licence file and of its backup all come from
            // FileManager, so the create and restore steps use the same four paths.
            cdmFile = FileManager.GetSpecialFilename(SpecialFiles.zaldaRoLicense);
            tempCdmFile = FileManager.GetSpecialFilename(SpecialFiles.zaldaRoTempLicense);

            bakFile = FileManager.GetSpecialFilename(SpecialFiles.zaldaRoLicenseBackup);
            tempBakFile = FileManager.GetSpecialFilename(SpecialFiles.zaldaRoTempBackupLicense);
        }
    }
}
