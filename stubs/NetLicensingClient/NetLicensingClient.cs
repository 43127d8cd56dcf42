// Stand-in for NetLicensingClient, the online build-licence client that ZaldaRo.ProjectBuilder's
// /l option calls. The client is not served by the package registry here. This stand-in makes no
// network call and always refuses: every licensee is reported as not valid.
using System;
using System.Collections.Generic;
using NetLicensingClient.Entities;

namespace NetLicensingClient
{
    public enum SecurityMode
    {
        APIKEY_IDENTIFICATION
    }

    public class Context
    {
        public string apiKey { get; set; }
        public string baseUrl { get; set; }
        public SecurityMode securityMode { get; set; }
    }

    public class NetLicensingException : Exception
    {
    }

    public static class LicenseeService
    {
        /// <returns>A result whose module validation says the licensee is not valid.</returns>
        public static ValidationResult validate(Context context, string licenseeNumber, ValidationParameters parameters)
        {
            return new ValidationResult();
        }
    }
}

namespace NetLicensingClient.Entities
{
    public class ValidationParameters
    {
        public void setProductNumber(string productNumber)
        {
        }
    }

    public class ValidationResult
    {
        public Composition getProductModuleValidation(string productModuleNumber)
        {
            Composition validation = new Composition();
            validation.properties["valid"] = new Composition { value = "false" };
            return validation;
        }
    }

    public class Composition
    {
        public Dictionary<string, Composition> properties { get; } = new Dictionary<string, Composition>();
        public string value { get; set; }
    }
}
