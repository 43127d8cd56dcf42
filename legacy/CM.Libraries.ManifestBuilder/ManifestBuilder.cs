/*
 * Base class for manifest builders. It turns a manifest's output messages into validation errors
 * and decides from them whether a build must stop, checks required strings, and signs a written
 * manifest file with the descriptor's certificate settings. Derived builders call these helpers
 * after filling and writing a manifest.
 */
using System;
using System.IO;
using ValidationError = BrisaLin.Core.ValidationError;
using ValidationErrorCollection = BrisaLin.Core.ValidationErrorCollection;
using ValidationErrorType = BrisaLin.Core.ValidationErrorType;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;
using System.Security.Cryptography.X509Certificates;


namespace CM.Libraries.ManifestBuilder
{
    public abstract class ManifestBuilder
    {
        private ManifestDescriptor _descriptor;

        protected ManifestBuilder(ManifestDescriptor descriptor)
        {
            _descriptor = descriptor;
        }

        /// <summary>
        /// Copies every message, including informational ones, as "[Type]: Name - Text". Any error
        /// returns true, and a warning also returns true unless IgnoreWarnings is set. For example,
        /// one warning with IgnoreWarnings false gives true.
        /// </summary>
        protected bool ContainsErrors(Manifest manifest, ValidationErrorCollection errors)
        {
            bool hasError = false;
            bool hasWarnings = false;

            foreach (OutputMessage message in manifest.OutputMessages)
            {
                errors.Add(new ValidationError(string.Format("[{0}]: {1} - {2}", message.Type, message.Name, message.Text), ToValidationErrorType(message.Type)));

                hasError |= message.Type == OutputMessageType.Error;
                hasWarnings |= message.Type == OutputMessageType.Warning;
            }

            if (hasError)
            {
                return true;
            }

            if (hasWarnings && !_descriptor.IgnoreWarnings)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A message type outside these three throws NotSupportedException, which ends
        /// ContainsErrors partway through its copying.
        /// </summary>
        private ValidationErrorType ToValidationErrorType(OutputMessageType outputMessageType)
        {
            switch (outputMessageType)
            {
                case OutputMessageType.Info:
                    return ValidationErrorType.Information;
                case OutputMessageType.Error:
                    return ValidationErrorType.Error;
                case OutputMessageType.Warning:
                    return ValidationErrorType.Warning;
                default:
                    throw new NotSupportedException("Add support here!");
            }
        }

        /// <summary>
        /// Returns false for null, for "" and for strings made only of whitespace, such as "   ".
        /// </summary>
        protected bool CheckString(string stringToCheck)
        {
            if (string.IsNullOrEmpty(stringToCheck))
            {
                return false;
            }

            if (stringToCheck.Trim().Length == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Does nothing when signing is off. A missing certificate file, a wrong password or a
        /// failed signing call is recorded in signingErrors and not thrown, so the unsigned file
        /// stays on disk.
        /// </summary>
        protected void SignManifest(string filename, ValidationErrorCollection signingErrors)
        {
            if (!_descriptor.SignManifests)
            {
                return;
            }

            if (!File.Exists(_descriptor.SigningCertificateFile))
            {
                signingErrors.Add(new ValidationError("Certificate file [" + _descriptor.SigningCertificateFile + "] could not be found."));
                return;
            }

            try
            {
                X509Certificate2 certificate = new X509Certificate2(_descriptor.SigningCertificateFile, _descriptor.SigningCertificatePwd);
                certificate.SignatureAlgorithm.FriendlyName = "";
                SecurityUtilities.SignFile(certificate, _descriptor.SigningCertificateTimestamp, filename);
            }
            catch (Exception e)
            {
                signingErrors.Add(new ValidationError("Could not sign manifest [" + Path.GetFileName(filename) + "]. Check password and timestamp url. Reported error was:\n\t" + e.Message));
            }
        }
    }
}
