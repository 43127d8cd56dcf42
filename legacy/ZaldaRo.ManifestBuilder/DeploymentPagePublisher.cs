/*
 * Builds the deployment web page by expanding macros in a template into PublishDirectory,
 * optionally launches it, and copies it under a second name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using BrisaLin.Core;
using ZaldaRo.Configuration;

namespace ZaldaRo.ManifestBuilder
{
    public class DeploymentPagePublisher
    {
        private DeploymentManifestDescriptor _descriptor;
        private Project _project;

        private string _deploymentPageFile;

        public DeploymentPagePublisher(DeploymentManifestDescriptor descriptor, Project project)
        {
            _project = project;
            _descriptor = descriptor;
        }

        /// <summary>
        /// Stays null until Publish gets past the template checks, and then holds the full output
        /// path.
        /// </summary>
        public string DeploymentPageFile
        {
            get { return _deploymentPageFile; }
        }
     
        /// <summary>
        /// Returns silently when no template is set and with an error when the template file is
        /// missing; in both cases DeploymentPageFile is left as it was. Expansion uses the
        /// project's macros plus [DeploymentUrl], and any extra copy is taken from the expanded
        /// page.
        /// </summary>
        public void Publish(ValidationErrorCollection buildErrors, bool launchPublishPage)
        {
            if(String.IsNullOrEmpty(_descriptor.DeploymentPageTemplate))
                return;
            
            if (!File.Exists(_descriptor.DeploymentPageTemplate))
            {
                buildErrors.Add(new ValidationError(String.Format("Deployment Page Template File [{0}] could not be found.", _descriptor.DeploymentPageTemplate)));
                return;
            }            
            _deploymentPageFile = Path.Combine(_descriptor.PublishDirectory, _descriptor.DeploymentPageFile);

            List<Tuple<string,string>> customMacros = new List<Tuple<string,string>>();
            customMacros.Add(new Tuple<string, string>("[DeploymentUrl]", _descriptor.DeploymentUrl));
            MacroManager.ReplaceAllMacrosInFile(_descriptor.DeploymentPageTemplate, _deploymentPageFile, _project, customMacros);

            // The generated page is launched through Process.Start before the additional copy is
            // made.
            if (launchPublishPage)
                Process.Start(_deploymentPageFile);

            if (!String.IsNullOrEmpty(_descriptor.AdditionalDeploymentPageFile))
            {
                string additionalDepPageFile = Path.Combine(_descriptor.PublishDirectory, _descriptor.AdditionalDeploymentPageFile);
                File.Copy(_deploymentPageFile, additionalDepPageFile, true);
            }
        }
    }
}
