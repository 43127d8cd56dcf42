/*
 * Creates a throwaway certificate by running an external certificate tool, whose path MakeCertFile
 * holds and callers may change, then loads the certificate the tool wrote to a temporary .cer
 * file. ReadFile supplies the raw bytes, which become an X509Certificate2 once both temporary
 * files are removed.
 */
#region "Using"

using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;

#endregion

namespace ZaldaRo.ManifestBuilder
{
    public class CertificateFactory
    {
        private const string DEFAULT_MAKE_CERT = @"C:\Program Files\Microsoft Visual Studio 8\Common7\Tools\Bin\makecert.exe";
        private static string _makeCertFile = DEFAULT_MAKE_CERT;

        public static string MakeCertFile
        {
            get { return _makeCertFile; }
            set { _makeCertFile = value; }
        }

        internal static X509Certificate2 CreateCertificate()
        {
            //write to a file (so that only the public key remains)
            //then extract it into memory
            string tempFile = Path.ChangeExtension(Path.GetTempFileName(), "cer");
            // A fresh GUID as the common name gives each generated certificate a distinct subject.
            string subjectName = Guid.NewGuid().ToString();
            string args = string.Format(@"-r -pe -n ""CN={0}"" -ss my -sr currentuser -sky exchange ""{1}""", subjectName, tempFile);
            using (Process process = Process.Start(_makeCertFile, args))
            {
                process.WaitForExit();
            }

            //open cert
            byte[] rawData = ReadFile(tempFile);
            File.Delete(tempFile);
            // Path.GetTempFileName created a zero-byte .tmp file before its extension was changed,
            // so that file is removed as well.
            File.Delete(Path.ChangeExtension(tempFile, "tmp"));
            return new X509Certificate2(rawData);
        }

        internal static byte[] ReadFile(string fileName)
        {
            using (FileStream f = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                int size = (int)f.Length;
                byte[] data = new byte[size];
                size = f.Read(data, 0, size);

                return data;
            }
        }
    }
}
