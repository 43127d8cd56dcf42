/*
 * Makes a self-signed certificate for signing by running the external tool at MakeCertFile, which
 * writes the certificate to a temporary .cer file. That file is then read into memory, the
 * temporary files are deleted and an X509Certificate2 is built from the bytes. The tool path is
 * static and settable, so one setting applies to every later call.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace ZaldaRo.ManifestBuilder
{
    public class CertificateFactory
    {
        private const string DEFAULT_MAKE_CERT = @"C:\Program Files\Microsoft Visual Studio 8\Common7\Tools\Bin\makecert.exe";

        private static string _makeCertFile = DEFAULT_MAKE_CERT;
        public static string MakeCertFile
        {
            get
            {
                return _makeCertFile;
            }
            set
            {
                _makeCertFile = value;
            }
        }

        // Created a certificate for signing
        internal static X509Certificate2 CreateCertificate()
        {
            // GetTempFileName creates an empty .tmp file; the .cer name is derived from it and
            // both are deleted after reading.
            string tempCertFile = Path.ChangeExtension(Path.GetTempFileName(), "cer");
            string subject = Guid.NewGuid().ToString();
            // The subject CN is a new GUID, so each call produces a distinct certificate name.
            string parameters = string.Format(@"-r -pe -n ""CN={0}"" -ss my -sr currentuser -sky exchange ""{1}""", subject, tempCertFile);
            
            // Run makecert utility with given parameters
            using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(_makeCertFile, parameters))
            {
                // The output file is read only after the tool has exited.
                process.WaitForExit();
            }

            // Load X509Certificate2 from temp file
            byte[] certificateData = ReadFile(tempCertFile);
            File.Delete(tempCertFile);
            File.Delete(Path.ChangeExtension(tempCertFile, "tmp"));
            return new X509Certificate2(certificateData);
        }

        /// <summary>
        /// Reads the whole file into an array sized from the stream length, which is cast to int.
        /// </summary>
        internal static byte[] ReadFile(string fileName)
        {
            using (FileStream fs = new FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                int streamLength = (int)fs.Length;
                byte[] bytes = new byte[streamLength];
                streamLength = fs.Read(bytes, 0, streamLength);
                return bytes;
            }
        }
    }
}
