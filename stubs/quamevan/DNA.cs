// Stand-in for quamevan.DNA, the Quamevan DNA licence library (the native DNA.DLL and its .NET
// wrapper) that ZaldaRo and ZaldaRo.ProjectBuilder call. The library cannot be had here. This
// stand-in always refuses: no licence is stored, validation and protection checks return an
// error code, and no key, setting or date changes that.
using System;
using System.IO;
using System.Security.Cryptography;

namespace quamevan
{
    public static class DNA
    {
        /// <summary>
        /// The error code every check returns: no licence is available.
        /// </summary>
        const int ERR_NO_LICENCE = 1;

        public static void DNA_SetCDMPathName(string path)
        {
        }

        public static void DNA_SetLanguage(int language)
        {
        }

        /// <returns>A positive error code: the licence is never valid.</returns>
        public static int DNA_Validate(string productKey)
        {
            return ERR_NO_LICENCE;
        }

        /// <returns>A positive error code: protection never passes.</returns>
        public static int DNA_ProtectionOK(string protectionCode, int appId, int extraId)
        {
            return ERR_NO_LICENCE;
        }

        /// <returns>"" for every name: no activation code, evaluation code or expiry date is stored.</returns>
        public static string DNA_Param(string name)
        {
            return "";
        }

        public static string DNA_Error(int code)
        {
            return String.Format("No licence is available (licence error {0})", code);
        }

        public static void DNA_InfoTag(string protectionCode, string activationCode, string info)
        {
        }

        /// <returns>The file's MD5 as uppercase hex, or "" when the file does not exist.</returns>
        public static string MD5File(string path)
        {
            if (!File.Exists(path))
            {
                return "";
            }
            using (MD5 md5 = MD5.Create())
            using (FileStream stream = File.OpenRead(path))
            {
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "");
            }
        }
    }
}
