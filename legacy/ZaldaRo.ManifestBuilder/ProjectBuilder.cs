/*
 * Builds a project's application and deployment manifests into temporary build directories, then
 * publishes them to the output directory. ProjectResolver turns the project into descriptors, the
 * manifest builders validate and write the manifests, and PublishBuild moves the results and the
 * deployment page into place. Each step adds to one ValidationErrorCollection and stops at the
 * next check once it holds errors, or warnings unless the project ignores them. Validate runs only
 * the build stage, while Build also publishes. Both then delete the recorded build directories and
 * remove duplicate messages, whatever the outcome.
 */
using System;
using System.Collections.Generic;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;
using System.IO;
using ZaldaRo.Configuration;
using BrisaLin.Core;
using System.Diagnostics;

namespace ZaldaRo.ManifestBuilder
{
    public class ProjectBuilder
    {
        private Project _project;
        private bool _overwriteManifests;
        private bool _launchPublishPage;
        private bool _launchOutputDirectory;
        private bool _createOutputDir;
        /// <summary>
        /// Build directories recorded during a run; DeleteBuildDirs deletes them when the run
        /// finishes.
        /// </summary>
        private readonly List<string> _buildDirs = new List<string>();

        public ProjectBuilder(Project project, bool overwriteManifests, bool createOutputDir, bool launchPublishPage, bool launchOutputDirectory)
        {
            _overwriteManifests = overwriteManifests;
            _launchPublishPage = launchPublishPage;
            _launchOutputDirectory = launchOutputDirectory;
            _createOutputDir = createOutputDir;
            _project = project;
        }

        /// <summary>
        /// Builds the manifests only to collect errors; the output is discarded along with the
        /// build directories.
        /// </summary>
        public void Validate(ValidationErrorCollection validationErrors)
        {
            try
            {
                DeploymentManifestDescriptor depDescriptor;
                ApplicationManifestDescriptor appDescriptor;

                BuildToBuildDir(validationErrors, out depDescriptor, out appDescriptor);
            }
            finally
            {
                DeleteBuildDirs();
                validationErrors.RemoveDuplicates();
            }
        }

        public void Build(ValidationErrorCollection buildErrors, out bool projectEdited)
        {
            try
            {
                DeploymentManifestDescriptor depDescriptor;
                ApplicationManifestDescriptor appDescriptor;

                BuildToBuildDir(buildErrors, out depDescriptor, out appDescriptor);
                // Don't try to do much else if there has been an error
                if (ShouldExitBuild(buildErrors))
                {
                    return;
                }

                PublishBuild(buildErrors, depDescriptor, appDescriptor);
                if (ShouldExitBuild(buildErrors))
                {
                    return;
                }
            }
            finally
            {
                DeleteBuildDirs();
                buildErrors.RemoveDuplicates();

                // This runs in finally, so the revision is incremented after every Build call when
                // auto-increment is on, whether the build succeeded, stopped on errors or threw.
                // projectEdited is set on every exit path to tell the caller whether the project
                // was changed.
                if (_project.GeneralInformation.AutoIncrementVersion)
                {
                    _project.GeneralInformation.ApplicationVersion.Revision += 1;
                    projectEdited = true;
                }
                else
                {
                    projectEdited = false;
                }
            }
        }

        private void BuildToBuildDir(ValidationErrorCollection buildErrors, out DeploymentManifestDescriptor depDescriptor, out ApplicationManifestDescriptor appDescriptor)
        {
            var projectResolver = new ProjectResolver(_project);

            depDescriptor = null;

            // Each build directory is recorded before the error check, so cleanup still removes it
            // when resolution reported problems.
            appDescriptor = projectResolver.ResolveApplicationManifest(buildErrors);
            _buildDirs.Add(appDescriptor.BuildDirectory);
            if (ShouldExitBuild(buildErrors))
            {
                return;
            }

            depDescriptor = projectResolver.ResolveDeploymentManifest(buildErrors);
            _buildDirs.Add(depDescriptor.BuildDirectory);
            if (ShouldExitBuild(buildErrors))
            {
                return;
            }

            // When creation is not allowed, a missing output directory is reported here so
            // Validate also catches it. PublishBuild repeats the check during Build.
            if (!_createOutputDir && !Directory.Exists(depDescriptor.PublishDirectory))
            {
                buildErrors.Add(
                    new ValidationError(
                        string.Format("Output directory [{0}] does not exist. Please create it, or {1}",
                            depDescriptor.PublishDirectory,
                            Constants.ENABLE_CREATE_MISSING_DIRS)));
            }

            // Generate Application Manifest
            var appManGen = new ApplicationManifestBuilder(appDescriptor);
            var depManGen = new DeploymentManifestBuilder(depDescriptor);

            // Both builders are validated before the check, so problems from either manifest are
            // reported together.
            appManGen.Validate(buildErrors);
            depManGen.Validate(buildErrors);

            if (ShouldExitBuild(buildErrors))
            {
                return;
            }

            appManGen.Build(buildErrors);

            if (ShouldExitBuild(buildErrors))
            {
                return;
            }

            // Set only after the application manifest has been written, so the deployment manifest
            // is built against that file in the build directory.
            depDescriptor.ApplicationManifest = Path.Combine(appDescriptor.BuildDirectory, appDescriptor.ManifestFilename);
            depManGen.Build(buildErrors);
            ShouldExitBuild(buildErrors);
        }

        private void PublishBuild(ValidationErrorCollection buildErrors, DeploymentManifestDescriptor depDescriptor, ApplicationManifestDescriptor appDescriptor)
        {
            // When creation is allowed, a failure to create the directory is reported with the
            // system's message and publishing stops.
            if (!Directory.Exists(depDescriptor.PublishDirectory))
            {
                if (_createOutputDir)
                {
                    try
                    {
                        Directory.CreateDirectory(depDescriptor.PublishDirectory);
                    }
                    catch (Exception ex)
                    {
                        buildErrors.Add(new ValidationError(
                            string.Format("Could not create output directory [{0}]. Reason: {1}", depDescriptor.PublishDirectory, ex.Message)));
                        return;
                    }
                }
                else
                {
                    buildErrors.Add(
                        new ValidationError(
                            string.Format("Output directory [{0}] does not exist. Please create it, or {1}",
                                depDescriptor.PublishDirectory,
                                Constants.ENABLE_CREATE_MISSING_DIRS)));
                    return;
                }
            }

            // Copy Application Build Files
            if (appDescriptor != null)
            {
                // If overwriting is enabled, an existing application output directory is deleted
                // with all its contents before the copy; otherwise publishing stops with an error.
                if (Directory.Exists(appDescriptor.PublishDirectory))
                {
                    if (!_overwriteManifests)
                    {
                        buildErrors.Add(new ValidationError(
                            string.Format("Output directory already exists. Delete [{0}] or enable overwriting in File -> Preferences -> Build Options", appDescriptor.PublishDirectory)));
                        return;
                    }
                    Directory.Delete(appDescriptor.PublishDirectory, true);
                }
                try
                {
                    FileUtils.CopyDirectory(appDescriptor.BuildDirectory, appDescriptor.PublishDirectory);
                }
                catch (Exception ex)
                {
                    buildErrors.Add(new ValidationError("An error occurred moving the build to the output directory. Reported error was: " + ex.Message));
                    return;
                }

                // Removing the build copy is best effort; DeleteBuildDirs also targets anything
                // left behind.
                try
                {
                    // don't really care if this fails for some reason
                    // delete build artifacts
                    FileUtils.DeleteDirectoryAndContents(appDescriptor.BuildDirectory);
                }
                catch { }
            }


            // Copy Deployment Manifest Build Files
            if (depDescriptor != null)
            {
                var manifestPath = Path.Combine(depDescriptor.PublishDirectory, depDescriptor.ManifestFilename);
                string additionalManifestPath = null;
                if (!string.IsNullOrEmpty(depDescriptor.AdditionalManifestFilename))
                {
                    additionalManifestPath = Path.Combine(depDescriptor.PublishDirectory, depDescriptor.AdditionalManifestFilename);
                }
                // With no additional manifest configured, an existing main manifest blocks
                // publishing unless overwriting is on. When one is configured, only the additional
                // manifest's existence is checked against that setting.
                if (File.Exists(manifestPath) && additionalManifestPath == null &&!_overwriteManifests)
                {
                    buildErrors.Add(new ValidationError(
                        string.Format("Deployment Manifest already exists. Delete [{0}] or enable overwriting in File -> Preferences -> Build Options", manifestPath)));
                    return;
                }
                if (additionalManifestPath != null && File.Exists(additionalManifestPath) && !_overwriteManifests)
                {
                    buildErrors.Add(new ValidationError(
                        string.Format("Additional Deployment Manifest already exists. Delete [{0}] or enable overwriting in File -> Preferences -> Build Options", additionalManifestPath)));
                    return;
                }
                try
                {
                    // File.Copy without overwrite fails when the target exists, so any old
                    // manifest is deleted first. The build copy is deleted after copying.
                    if (File.Exists(manifestPath))
                    {
                        File.Delete(manifestPath);
                    }
                    var source = Path.Combine(depDescriptor.BuildDirectory, depDescriptor.ManifestFilename);
                    File.Copy(source, manifestPath);
                    // delete build artifacts
                    File.Delete(source);

                    if (additionalManifestPath != null)
                    {
                        if (File.Exists(additionalManifestPath))
                        {
                            File.Delete(additionalManifestPath);
                        }
                        source = Path.Combine(depDescriptor.BuildDirectory, depDescriptor.AdditionalManifestFilename);
                        File.Copy(source, additionalManifestPath);
                        // delete build artifacts
                        File.Delete(source);
                    }

                }
                catch (Exception ex)
                {
                    buildErrors.Add(new ValidationError("An error occurred moving the deployment manifest to the output directory. Reported error was: " + ex.Message));
                    return;
                }

                try
                {
                    // Failures when opening the directory are ignored, but if Process.Start
                    // throws, LastOutputDirectory is not recorded.
                    if (_launchOutputDirectory)
                    {
                        Process.Start(depDescriptor.PublishDirectory);
                    }
                    _project.UserOptions.LastOutputDirectory = depDescriptor.PublishDirectory;
                }
                catch { /* No biggy*/ }

                try
                {
                    // The deployment page is published last and its file is recorded in the user
                    // options. An exception here becomes a build error instead of propagating.
                    var depPageBuilder = new DeploymentPagePublisher(depDescriptor, _project);
                    depPageBuilder.Publish(buildErrors, _launchPublishPage);
                    _project.UserOptions.LastDeploymentPage = depPageBuilder.DeploymentPageFile;
                }
                catch (Exception ex)
                {
                    buildErrors.Add(new ValidationError("An error occurred moving the publish page to the output directory. Reported error was: " + ex.Message));
                    return;
                }
            }
        }

        private bool ShouldExitBuild(ValidationErrorCollection buildErrors)
        {
            // Example: no errors and two warnings give true unless the project's IgnoreWarnings is
            // set, in which case only errors stop the build.
            if (buildErrors.Errors.Count > 0 || (!_project.Properties.IgnoreWarnings && buildErrors.Warnings.Count > 0))
            {
                return true;
            }
            
            return false;
        }

        private void DeleteBuildDirs()
        {
            // Deletion failures are ignored, and the list is cleared either way so the next run
            // starts with no recorded directories.
            try
            {
                foreach (var buildDir in _buildDirs)
                {
                    if (Directory.Exists(buildDir))
                    {
                        FileUtils.DeleteDirectoryAndContents(buildDir);
                    }
                }
            }
            catch { }
            _buildDirs.Clear();
        }

    }
}
