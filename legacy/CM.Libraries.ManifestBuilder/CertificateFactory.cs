/*
 * Creates a self-signed certificate by running an external certificate tool and loading the .cer
 * file it writes, then deletes the temporary files it used.
 */
using System;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;
using System.Security.Cryptography.X509Certificates;
using System.IO;

namespace CM.Libraries.ManifestBuilder
{
    public class CertificateFactory
    {
        private const string DEFAULT_MAKE_CERT = @"C:\Program Files\Microsoft Visual Studio 8\Common7\Tools\Bin\makecert.exe";
        /// <summary>
        /// Static, so one change through MakeCertFile applies to every later call in the process.
        /// </summary>
        private static string _makeCertFile = DEFAULT_MAKE_CERT;

        public static string MakeCertFile
        {
            get { return CertificateFactory._makeCertFile; }
            set { CertificateFactory._makeCertFile = value; }
        }

        internal static X509Certificate2 CreateCertificate()
        {
            // GetTempFileName creates an empty .tmp file, and only its name is reused for the
            // .cer. Both files are deleted after reading.
            string certificateFile = Path.ChangeExtension(Path.GetTempFileName(), "cer");

            // A new GUID as the subject name gives each created certificate a different subject.
            string subjectName = Guid.NewGuid().ToString();

            // The arguments pass the subject name and the output file. The -ss my -sr currentuser
            // part places the certificate in the current user's personal store as well.
            string commandLineArgs = string.Format(@"-r -pe -n ""CN={0}"" -ss my -sr currentuser -sky exchange ""{1}""", subjectName, certificateFile);

            using (System.Diagnostics.Process p = System.Diagnostics.Process.Start(_makeCertFile, commandLineArgs))
            {
                // Waits for the tool to exit so that the .cer file is written before it is read.
                p.WaitForExit();
            }

            byte[] certFileContents = ReadFile(certificateFile);
            File.Delete(certificateFile);
            File.Delete(Path.ChangeExtension(certificateFile, "tmp"));

            return new X509Certificate2(certFileContents);
        }

        /// <summary>
        /// Sizes the buffer from the file length and returns it after a single Read call.
        /// </summary>
        internal static byte[] ReadFile(string fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                int count = (int)fs.Length;
                byte[] bytes = new byte[count];
                count = fs.Read(bytes, 0, count);

                return bytes;
            }
        }


    }
}
