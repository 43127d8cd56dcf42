/*
 * Produces the deployment web page. It reads the template, expands project macros plus a
 * [DeploymentUrl] token, and writes the result into the publish directory. It can then open the
 * page and copy it under an additional name. A missing template setting means nothing is
 * published. A template path that does not exist adds an error instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using ZaldaRo.Configuration;
using BrisaLin.Core;

namespace CM.Libraries.ManifestBuilder
{
    public class DeploymentPagePublisher
    {
        private DeploymentManifestDescriptor _descriptor;
        private Project _project;
        private ResolvedProjectData _resolvedProjectData;
        /// <summary>
        /// Stays null until Publish gets past both template checks.
        /// </summary>
        private string _deploymentPageFile;

        public DeploymentPagePublisher(DeploymentManifestDescriptor descriptor, Project project,
                                       ResolvedProjectData resolvedProjectData)
        {
            _project = project;
            _resolvedProjectData = resolvedProjectData;
            this._descriptor = descriptor;
        }

        public string DeploymentPageFile
        {
            // Read by ProjectBuilder after Publish to remember the last page produced.
            get { return _deploymentPageFile; }
        }

        public void Publish(ValidationErrorCollection buildErrors, bool launchPublishPage)
        {
            if (string.IsNullOrEmpty(this._descriptor.DeploymentPageTemplate))
                return;

            if (!File.Exists(this._descriptor.DeploymentPageTemplate))
            {
                buildErrors.Add(new ValidationError("Deployment Page Template File [" + this._descriptor.DeploymentPageTemplate + "] could not be found."));
                return;
            }

            // The page goes straight into the publish directory, not into a build directory.
            this._deploymentPageFile = Path.Combine(this._descriptor.PublishDirectory, this._descriptor.DeploymentPageFile);

            var replacements = new List<Tuple<string,string>>();
            // Applied after all project macros, so a project macro named DeploymentUrl would win
            // over this value.
            replacements.Add(new Tuple<string,string>("[DeploymentUrl]", this._descriptor.DeploymentUrl));
            
            MacroManager.ReplaceAllMacrosInFile(this._descriptor.DeploymentPageTemplate
                                                 , this._deploymentPageFile, _project, _resolvedProjectData, replacements);

            if (launchPublishPage)
                Process.Start(this._deploymentPageFile);

            if (!string.IsNullOrEmpty(this._descriptor.AdditionalDeploymentPageFile))
            {
                var additionalDeployFile = Path.Combine(this._descriptor.PublishDirectory
                                                                   , this._descriptor.AdditionalDeploymentPageFile);
                
                // Copies the already expanded page, overwriting any existing file.
                File.Copy(this._deploymentPageFile, additionalDeployFile, true);
            }
        }
    }
}
