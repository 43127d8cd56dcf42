/*
 * Shared base for manifest builders: holds the descriptor and provides the string check, message
 * conversion and signing step that a subclass such as the deployment builder calls around writing
 * a manifest. Signing and warning handling follow the descriptor's SignManifests,
 * SigningCertificate and IgnoreWarnings settings.
 */
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;
using ZaldaRo.Core;
using System;
using System.IO;

namespace ZaldaRo.ManifestBuilder;

public abstract class ManifestBuilder
{
    private ManifestDescriptor _descriptor;

    protected ManifestBuilder(ManifestDescriptor descriptor)
    {
        _descriptor = descriptor;
    }

    /// <summary>
    /// Copies every output message, info included, into errors as [Type]: Name - Text, then decides
    /// whether to stop: any error returns true, and warnings return true unless IgnoreWarnings is
    /// set. Info messages alone never stop the build.
    /// </summary>
    protected bool ContainsErrors(Manifest manifest, ValidationErrorCollection errors)
    {
        bool foundErrors = false;
        bool foundWarnings = false;

        foreach (OutputMessage message in manifest.OutputMessages)
        {
            errors.Add(new ValidationError(
                String.Format("[{0}]: {1} - {2}", message.Type, message.Name, message.Text),
                ToValidationErrorType(message.Type)));
            foundErrors |= (message.Type == OutputMessageType.Error);
            foundWarnings |= (message.Type == OutputMessageType.Warning);
        }

        if (foundErrors) return true;

        if (foundWarnings && !_descriptor.IgnoreWarnings) return true;

        return false;
    }

    private ValidationErrorType ToValidationErrorType(OutputMessageType outputMessageType)
    {
        switch (outputMessageType)
        {
            case OutputMessageType.Info:
                return ValidationErrorType.Info;
            case OutputMessageType.Error:
                return ValidationErrorType.Error;
            case OutputMessageType.Warning:
                return ValidationErrorType.Warning;
            // Any other message type throws, which ends ContainsErrors partway through its loop.
            default:
                throw new NotSupportedException("Add support here!");
        }
    }

    /// <summary>
    /// False for null, empty or whitespace-only text such as three spaces.
    /// </summary>
    protected bool CheckString(string stringToCheck)
    {
        if (string.IsNullOrEmpty(stringToCheck)) return false;
        if (stringToCheck.Trim().Length == 0)
            return false;
        
        return true;
    }

    /// <summary>
    /// Does nothing when signing is disabled. Any exception becomes an error entry and an
    /// exceptions-log dump instead of propagating, so the caller carries on.
    /// </summary>
    protected void SignManifest(string filename, ValidationErrorCollection signingErrors)
    {
        if (!_descriptor.SignManifests) return;

        try
        {
            if (_descriptor.SigningCertificateForceSha1)
            {
                // This is a work-around to bypass the hard-coded sha256 in Microsoft.Build.Tasks.core.dll.
                // By clearing this value, the code halts because it can' find the FriendlyName, and then it
                // explicitly sets the signing method to use the MethodInfo.

                _descriptor.SigningCertificate.SignatureAlgorithm.FriendlyName = "";
            }
            SecurityUtilities.SignFile(
                        _descriptor.SigningCertificate,
                        _descriptor.SigningCertificateTimestamp,
                        filename
                        );
        }
        catch (Exception ex)
        {
            signingErrors.Add(new ValidationError("Could not sign manifest [" +
                Path.GetFileName(filename) +
                "]. Check password and timestamp url. Reported error was:\n\t" +
                ex.Message));
            
            ExceptionDump.Dump(ex, "Could not sign manifest",
                FileManager.GetSpecialFilename(SpecialFiles.ExceptionsLog));
        }
    }
}
