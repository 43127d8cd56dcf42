/*
 * Generates a deployment web page from a template by expanding project macros plus a
 * [DeploymentUrl] token, writes it into the publish directory, optionally passes it to
 * Process.Start, and can copy it under a second name.
 */
using ZaldaRo.Configuration;
using ZaldaRo.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace ZaldaRo.ManifestBuilder;

public class DeploymentPagePublisher
{
    private DeploymentManifestDescriptor _descriptor;
    private Project _project;
    private ResolvedProjectData _resolvedProjectData;
    private string _deploymentPageFile;

    public DeploymentPagePublisher(DeploymentManifestDescriptor descriptor, 
        Project project, ResolvedProjectData resolvedProjectData)
    {
        _project = project;
        _resolvedProjectData = resolvedProjectData;
        _descriptor = descriptor;
    }

    /// <summary>
    /// Null until a Publish call gets past the template checks.
    /// </summary>
    public string DeploymentPageFile { get { return _deploymentPageFile; } }

    public void Publish(ValidationErrorCollection buildErrors, bool launchPublishPage)
    {
        // No template configured means no page and no error; a configured template that does not
        // exist is an error.
        if (string.IsNullOrEmpty(_descriptor.DeploymentPageTemplate)) return;

        if (!File.Exists(_descriptor.DeploymentPageTemplate))
        {
            buildErrors.Add(
                new ValidationError(string.Format("Deployment Page Template File [{0}] could not be found.",
                _descriptor.DeploymentPageTemplate)));
            return;
        }

        _deploymentPageFile = Path.Combine(_descriptor.PublishDirectory, _descriptor.DeploymentPageFile);

        List<Tuple<string, string>> additionalReplacements = new List<Tuple<string, string>>();
        // Applied after project and built-in macros, so a user macro named DeploymentUrl is
        // expanded first and wins over this value.
        additionalReplacements.Add(new Tuple<string, string>("[DeploymentUrl]", _descriptor.DeploymentUrl));

        MacroManager.ReplaceAllMacrosInFile(_descriptor.DeploymentPageTemplate, _deploymentPageFile,
            _project, _resolvedProjectData, additionalReplacements);

        if (launchPublishPage)
        {
            Process.Start(_deploymentPageFile);
        }

        if (!String.IsNullOrEmpty(_descriptor.AdditionalDeploymentPageFile))
        {
            var additionalDeploymentPageFile = Path.Combine(_descriptor.PublishDirectory, _descriptor.AdditionalDeploymentPageFile);
            // The copy overwrites any existing file and happens after the launch, so the launched
            // file is the first page, not the copy.
            File.Copy(_deploymentPageFile, additionalDeploymentPageFile, true);
        }
    }
}
