/*
 * Guards application start-up with a licence check built on the quamevan.DNA calls. The static
 * constructor points DNA at the configuration file before any other member runs. CheckLicence
 * verifies DNA.DLL against a fixed checksum, offers activation through FrmLicenseCheck when
 * neither an activation code nor an eval code is stored, then calls ActivateNow, which gets a
 * result code from DNA_ProtectionOK and reports any positive value as an error. On a reactivation
 * in evaluation mode, ActivateNow moves the configuration and backup files to temporary names
 * around that call and moves them back if the call fails.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using ZaldaRo.Core;
using ZaldaRo.Presentation.Controls;

namespace ZaldaRo.ProjectEditor
{
    static class Quamevan
    {
        /// <summary>
        /// A static constructor runs before the first use of any member, so every DNA call below
        /// already sees the configuration file path given to DNA_SetCDMPathName.
        /// </summary>
        static Quamevan()
        {
            quamevan.DNA.DNA_SetCDMPathName(FileManager.GetSpecialFilename(SpecialFiles.ConfigurationFile));
        }

        /// <summary>
        /// Checks the state of the license.
        /// </summary>
        /// <param name="evaluationMode">Set to true when executing in evaluation mode.</param>
        /// <returns>False to close the application.</returns>
        public static bool CheckLicence(out bool evaluationMode)
        {
            // showRestrictions records that the activation form has already been shown, so that
            // the restrictions dialog is not shown again at the end.
            bool showRestrictions = false;
            evaluationMode = false;

            if (!CheckMD5())
            {
                StdMessageBox.ShowError("Error checking license. If the problem persists, please contact Contoso Labs quoting error code 400.");
                return false;
            }

            quamevan.DNA.DNA_SetLanguage(0);
            var code = quamevan.DNA.DNA_Param("ACTIVATION_CODE");
            var evalCode = quamevan.DNA.DNA_Param("EVAL_CODE");
            // Nothing is registered only when both the activation code and the eval code are
            // empty; the user then goes to FrmLicenseCheck.ActivateApp, and a false return stops
            // start-up.
            if (string.IsNullOrEmpty(code) && string.IsNullOrEmpty(evalCode))
            {
                showRestrictions = true;
                if (!FrmLicenseCheck.ActivateApp())
                    return false; // don't load app
            }
            if (!ActivateNow(ref evaluationMode, false))
                return false; // don't load app
            if (evaluationMode && !showRestrictions)
                evaluationMode = !FrmLicenseCheck.ShowRestrictions(); // get back out eval mode
            return true;
        }

        //Eval & Licence expire
        public static DateTime GetExpiryDate()
        {
            string strDate = quamevan.DNA.DNA_Param("EXPIRY_DATE");
            // Parsing with the invariant culture makes month/day/year the required order whatever
            // the user's locale is.
            return  DateTime.ParseExact(strDate, "MM/dd/yyyy", CultureInfo.InvariantCulture);
        }

        public static string GetActivationCode(out bool evaluationMode)
        {
            // Only the exact value "1" means evaluation; any other value, including an empty one,
            // does not.
            evaluationMode = quamevan.DNA.DNA_Param("EVAL_CODE") == "1";
            string activationCode = quamevan.DNA.DNA_Param("ACTIVATION_CODE");
            return activationCode;
        }

        /// <param name="reactivate">Backs up .bak/cdm files whilst registering with Quamevan</param>
        public static bool ActivateNow(ref bool evaluationMode, bool reactivate)
        {
            if (!CheckMD5())
            {
                StdMessageBox.ShowError("Error checking license. If the problem persists, please contact Contoso Labs quoting error code 400.");
                return false;
            }

            quamevan.DNA.DNA_SetLanguage(0);
            string code = quamevan.DNA.DNA_Param("ACTIVATION_CODE");
            // Licensed is taken before the protection call, so it tells whether an activation code
            // existed beforehand; below, it decides whether the evaluation-start dialog appears.
            bool Licensed = !(string.IsNullOrEmpty(code));
            bool InEvalMode = quamevan.DNA.DNA_Param("EVAL_CODE") == "1";

            // Files are moved aside only when a reactivation happens while in evaluation; both
            // operands are plain bools, so & gives the same result as &&.
            if (InEvalMode & reactivate)
                CreateTempFiles();

            // Because result starts at 1, a throw from DNA_ProtectionOK_API still leaves a
            // positive value, so the finally block restores the moved files before the exception
            // propagates.
            int result = 1;

            try
            {
                result = DNA_ProtectionOK_API();
            }
            finally
            {
                if ((result > 0 & InEvalMode) & reactivate)
                    ReplaceTempFiles();
            }

            // Result 98 returns false without showing any message, unlike the other positive
            // codes.
            if (result == 98)
                return false; // Cancel execution.

            // Any other positive result is turned into text by DNA_Error and shown with its
            // number; 0 falls through as success.
            if (result > 0)
            {
                var err = quamevan.DNA.DNA_Error(result);
                StdMessageBox.ShowError(string.Format("Software could not be activated. {0}. ", err) +
                    "If the problem persists, please contact Contoso Labs " +
                    string.Format("quoting error code {0}.", result));
                return false;
            }

            // EVAL_CODE is read again here rather than reusing InEvalMode, so the out value
            // reflects the param as it stands after the protection call.
            evaluationMode = quamevan.DNA.DNA_Param("EVAL_CODE") == "1";
            // The evaluation-start dialog appears only when evaluating without a prior activation
            // code; the contact choice is sent through DNA_InfoTag as tag text such as
            // "AllowEvalContact:True;" followed by a newline and the version entry.
            if (evaluationMode && !Licensed)
            {
                DlgStartEvaluation sv = new DlgStartEvaluation();
                sv.ShowDialog();

                string AspInfo = "AllowEvalContact:" + sv.AllowContact.ToString() + ";";
                AspInfo +=      "\nZaldaRoVersion:2.12";
                quamevan.DNA.DNA_InfoTag("YOUR_DNA_PROTECTION_CODE", quamevan.DNA.DNA_Param("ACTIVATION_CODE"), AspInfo);
            }

            return true;
        }

        /// <summary>
        /// Undoes CreateTempFiles by moving each temporary file back to its original name, skipping
        /// any that does not exist.
        /// </summary>
        private static void ReplaceTempFiles()
        {
            string bakFile;
            string tempBakFile;
            string cdmFile;
            string tempCdmFile;
            GetFileNames(out bakFile, out tempBakFile, out cdmFile, out tempCdmFile);

            // Replace config file
            if (System.IO.File.Exists(tempBakFile))
                System.IO.File.Move(tempBakFile, bakFile);

            // Replace cdm file
            if (System.IO.File.Exists(tempCdmFile))
                System.IO.File.Move(tempCdmFile, cdmFile);
        }

        /// <summary>
        /// Leftover temporary copies are deleted first so that the following Move calls do not meet
        /// an existing target; missing originals are simply skipped.
        /// </summary>
        private static void CreateTempFiles()
        {
            string bakFile;
            string tempBakFile;
            string cdmFile;
            string tempCdmFile;
            GetFileNames(out bakFile, out tempBakFile, out cdmFile, out tempCdmFile);

            // Remove previous files
            if (System.IO.File.Exists(tempBakFile))
                System.IO.File.Delete(tempBakFile);

            if (System.IO.File.Exists(bakFile))
                System.IO.File.Move(bakFile, tempBakFile);

            if (System.IO.File.Exists(tempCdmFile))
                System.IO.File.Delete(tempCdmFile);

            if (System.IO.File.Exists(cdmFile))
                System.IO.File.Move(cdmFile, tempCdmFile);
        }

        /// <summary>
        /// Both file helpers take all four paths from here, so they always agree on the names.
        /// </summary>
        private static void GetFileNames(out string bakFile, out string tempBakFile, out string cdmFile, out string tempCdmFile)
        {
            cdmFile = FileManager.GetSpecialFilename(SpecialFiles.ConfigurationFile);
            tempCdmFile = FileManager.GetSpecialFilename(SpecialFiles.TemporaryConfigurationFile);

            bakFile = FileManager.GetSpecialFilename(SpecialFiles.BackupConfigurationFile);
            tempBakFile = FileManager.GetSpecialFilename(SpecialFiles.TemporaryBackupConfigurationFile);
        }

        /// <summary>
        /// Expected checksum of the protection library.
        /// </summary>
        public static string CheckCode()
        {
            return "A25256661969E6A13599597FA00436E3";
        }

        /// <returns>True when the protection library matches the expected checksum.</returns>
        public static bool CheckMD5()
        {
            // An empty result is taken to mean the file is absent; the message is shown, but the
            // comparison below still runs and then returns false.
            string md5 = quamevan.DNA.MD5File(Application.StartupPath + "\\DNA.DLL");
            if (md5 == "")
                MessageBox.Show("DNA.DLL file was not found.", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
            // The match must be exact and case-sensitive against the string from CheckCode.
            return (md5 == CheckCode());
        }

        public static int DNA_ProtectionOK_API()
        {
            int appID = 1;
            int extraID = 0;
            return quamevan.DNA.DNA_ProtectionOK("YOUR_DNA_PROTECTION_CODE", appID, extraID);
        }
    }
}
