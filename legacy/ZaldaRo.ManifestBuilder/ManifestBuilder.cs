/*
 * Base class for manifest builders. It shares one descriptor among helpers that turn manifest
 * output messages into validation errors, check strings for content, and sign a written manifest
 * file.
 */
using System.IO;
using System.Security;
using BrisaLin.Core;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;

namespace ZaldaRo.ManifestBuilder
{
  public abstract class ManifestBuilder
  {
    private ManifestDescriptor _descriptor;

    protected ManifestBuilder(ManifestDescriptor descriptor)
    {
      _descriptor = descriptor;
    }

    /// <summary>
    /// Copies every message into errors, informational ones included. It returns true if any
    /// message was an error, or if any was a warning while IgnoreWarnings is false. For example, a
    /// single warning with IgnoreWarnings false stops the build.
    /// </summary>
    protected bool ContainsErrors(Manifest manifest, ValidationErrorCollection errors)
    {
      bool containsErrors = false;
      bool containsWarnings = false;

      foreach (OutputMessage message in manifest.OutputMessages)
      {
        errors.Add(new ValidationError(string.Format("[{0}]: {1} - {2}", message.Type, message.Name, message.Text), ToValidationErrorType(message.Type)));
        
        containsErrors |= message.Type == OutputMessageType.Error;
        containsWarnings |= message.Type == OutputMessageType.Warning;
      }

      if (containsErrors)
      {
        return true;
      }

      if (containsWarnings && !_descriptor.IgnoreWarnings)
      {
        return true;
      }

      return false;
    }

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
      }

      // Any message type other than the three mapped above makes ContainsErrors throw here.
      throw new System.NotSupportedException("Add support here!");
    }

    /// <summary>
    /// Returns false for null, empty or whitespace-only text; for example, "  " trims to length 0.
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
    /// Does nothing when signing is off. A missing certificate file, or any exception from
    /// SignFile, is added to signingErrors instead of thrown, and the caller gets no return value
    /// to check.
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
        SecurityUtilities.SignFile(_descriptor.SigningCertificateFile, _descriptor.SigningCertificatePwd, _descriptor.SigningCertificateTimestamp, filename);
      }
      catch (System.Exception ex)
      {
        signingErrors.Add(new ValidationError("Could not sign manifest [" + Path.GetFileName(filename) + "]. Check password and timestamp url. Reported error was:\n\t" + ex.Message));
      }
    }

  }
}
