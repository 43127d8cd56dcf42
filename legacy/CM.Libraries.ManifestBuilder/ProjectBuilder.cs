/*
 * Runs the complete build for a project. It resolves the project into application and deployment
 * descriptors and builds both manifests into temporary build directories. Build then moves the
 * results into the publish directory, places the deployment manifests and generates the deployment
 * page. Validate runs the same build-to-directory stage but throws the output away. Every build
 * directory recorded in _buildDirs is deleted in the finally blocks, and duplicate messages are
 * removed there. ShouldExitBuild halts between stages on any error, or on any warning unless the
 * project ignores warnings.
 */
using ZaldaRo.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using BrisaLin.Core;
using System.Diagnostics;

namespace CM.Libraries.ManifestBuilder
{
    public class ProjectBuilder
    {
        private Project _project;
        private bool _overwriteManifests;
        private bool _launchPublishPage;
        private bool _launchOutputDirectory;
        private bool _createOutputDir;
        /// <summary>
        /// Build directories are added as they are resolved and cleared after each cleanup.
        /// </summary>
        private readonly List<string> _buildDirs = new List<string>();

        public ProjectBuilder(Project project, bool overwriteManifests, bool createOutputDir
                                                , bool launchPublishPage, bool launchOutputDirectory)
        {
            _overwriteManifests = overwriteManifests;
            _launchPublishPage = launchPublishPage;
            _launchOutputDirectory = launchOutputDirectory;
            _createOutputDir = createOutputDir;
            _project = project;
        }

        /// <summary>
        /// Validation really builds, writing and signing manifests into the build directories, then
        /// deletes those directories.
        /// </summary>
        public void Validate(ValidationErrorCollection validationErrors)
        {
            try
            {
                DeploymentManifestDescriptor depDescriptor;
                ApplicationManifestDescriptor appDescriptor;
                ResolvedProjectData resolvedProjectData;
                this.BuildToBuildDir(validationErrors, out depDescriptor, out appDescriptor, out resolvedProjectData);
            }
            finally
            {
                this.DeleteBuildDirs();
                // Identical messages are collapsed, for example the repeated output-directory
                // message from DeploymentManifestBuilder.Validate.
                validationErrors.RemoveDuplicates();
            }
        }

        public void Build(ValidationErrorCollection buildErrors, out bool projectEdited)
        {
            try
            {
                DeploymentManifestDescriptor depDescriptor;
                ApplicationManifestDescriptor appDescriptor;
                ResolvedProjectData resolvedProjectData;
                this.BuildToBuildDir(buildErrors, out depDescriptor, out appDescriptor, out resolvedProjectData);

                if (this.ShouldExitBuild(buildErrors))
                    return;

                // Runs only when the build stage ended with no stopping errors or warnings.
                this.PublishBuild(buildErrors, depDescriptor, appDescriptor, resolvedProjectData);

                if (this.ShouldExitBuild(buildErrors))
                    return;
            }
            finally
            {
                this.DeleteBuildDirs();
                buildErrors.RemoveDuplicates();

                // This runs in finally, so the revision is bumped whenever auto-increment is on,
                // even after errors or an exception. projectEdited tells the caller the project
                // now needs saving.
                if (this._project.GeneralInformation.AutoIncrementVersion)
                {
                    this._project.GeneralInformation.ApplicationVersion.Revision++;
                    projectEdited = true;
                }
                else
                {
                    projectEdited = false;
                }
            }
        }

        private void BuildToBuildDir(ValidationErrorCollection buildErrors
                                 , out DeploymentManifestDescriptor depDescriptor
                                 , out ApplicationManifestDescriptor appDescriptor
                                 , out ResolvedProjectData resolvedProjectData)
        {
            // Resolved data is taken even if resolving reports errors, because it is returned
            // through the out parameter.
            var resolver = new ProjectResolver(this._project, buildErrors);
            resolvedProjectData = resolver.ProjectData;

            // depDescriptor stays null if the build stops after the application manifest.
            depDescriptor = null;
            appDescriptor = null;

            appDescriptor = resolver.ResolveApplicationManifest(buildErrors);
            // The directory is registered before the error check so cleanup removes it even when
            // resolving failed.
            this._buildDirs.Add(appDescriptor.BuildDirectory);
            if (this.ShouldExitBuild(buildErrors))
                return;

            depDescriptor = resolver.ResolveDeploymentManifest(buildErrors);
            this._buildDirs.Add(depDescriptor.BuildDirectory);
            if (this.ShouldExitBuild(buildErrors))
                return;

            // No early return here. The ShouldExitBuild after both validations stops the build on
            // this error.
            if (!this._createOutputDir && !Directory.Exists(depDescriptor.PublishDirectory))
                buildErrors.Add(new ValidationError("Output directory [" + depDescriptor.PublishDirectory + "] does not exist. Please create it, or enable 'Create output directories' in File -> Preferences -> Build Options"));

            var appBuilder = new ApplicationManifestBuilder(appDescriptor);
            var depBuilder = new DeploymentManifestBuilder(depDescriptor);

            // Both builders validate before either builds, so all validation messages reach the
            // user in one pass.
            appBuilder.Validate(buildErrors);
            depBuilder.Validate(buildErrors);
            if (this.ShouldExitBuild(buildErrors))
                return;

            appBuilder.Build(buildErrors);
            if (this.ShouldExitBuild(buildErrors))
                return;

            // The deployment manifest's entry point must reference the application manifest just
            // written to its build directory. That is why this assignment sits between the two
            // Build calls.
            depDescriptor.ApplicationManifest = Path.Combine(appDescriptor.BuildDirectory, appDescriptor.ManifestFilename);
            depBuilder.Build(buildErrors);
            // The result is not needed because this is the last step, and callers check the
            // collection again themselves.
            this.ShouldExitBuild(buildErrors);
        }
        private void PublishBuild(ValidationErrorCollection buildErrors
                                , DeploymentManifestDescriptor depDescriptor
                                , ApplicationManifestDescriptor appDescriptor
                                , ResolvedProjectData resolvedProjectData)
        {
            // Check publish dir is here
            if (!Directory.Exists(depDescriptor.PublishDirectory))
            {
                // The directory is created only when the preference allows it. A failure to create
                // it becomes an error.
                if (this._createOutputDir)
                {
                    try
                    {
                        Directory.CreateDirectory(depDescriptor.PublishDirectory);
                    }
                    catch (Exception e)
                    {
                        buildErrors.Add(new ValidationError("Could not create output directory [" + depDescriptor.PublishDirectory + "]. Reason: " + e.Message));
                        return;
                    }
                }
                else
                {
                    buildErrors.Add(new ValidationError("Output directory [" + depDescriptor.PublishDirectory + "] does not exist. Please create it, or enable 'Create output directories' in File -> Preferences -> Build Options"));
                    return;
                }
            }

            // If we're not overwriting - check that we're able to
            if (appDescriptor != null)
            {
                // An existing application publish folder blocks the build unless overwriting is
                // on, in which case it is removed first.
                if (Directory.Exists(appDescriptor.PublishDirectory))
                {
                    if (!this._overwriteManifests)
                    {
                        buildErrors.Add(new ValidationError("Output directory already exists. Delete [" + appDescriptor.PublishDirectory + "] or enable overwriting in File -> Preferences -> Build Options"));
                        return;
                    }
                    else
                    {
                        try
                        {
                            FileUtils.RenameAndThenDeleteDirectoryAndContents(appDescriptor.PublishDirectory);
                        }
                        catch (Exception e)
                        {
                            buildErrors.Add(new ValidationError("Unable to delete output directory [" + appDescriptor.PublishDirectory + "]. Please check folder permissions. Reported error was: '" + e.Message + "'"));
                            return;
                        }
                    }
                }

                // Move build directory to publish directory
                try
                {
                    // The build output is copied, then its build directory is deleted. A failed
                    // delete is ignored because DeleteBuildDirs tries again later.
                    FileUtils.CopyDirectory(appDescriptor.BuildDirectory, appDescriptor.PublishDirectory);
                }
                catch (Exception e)
                {
                    buildErrors.Add(new ValidationError("An error occurred moving the build to the output directory. Reported error was: " + e.Message));
                    return;
                }

                try
                {
                    FileUtils.DeleteDirectoryAndContents(appDescriptor.BuildDirectory);
                }
                catch { }
            }

            if (depDescriptor != null)
            {
                // Move deployment manifests
                string depManifest = System.IO.Path.Combine(depDescriptor.PublishDirectory, depDescriptor.ManifestFilename);
                string addDepManifest = null;

                if (!string.IsNullOrEmpty(depDescriptor.AdditionalManifestFilename))
                    addDepManifest = System.IO.Path.Combine(depDescriptor.PublishDirectory, depDescriptor.AdditionalManifestFilename);

                // This check applies only when no additional manifest is configured. When one is
                // configured, the check below tests only the additional file.
                if (File.Exists(depManifest) && addDepManifest == null && !this._overwriteManifests)
                {
                    buildErrors.Add(new ValidationError("Deployment Manifest already exists. Delete [" + depManifest + "] or enable overwriting in File -> Preferences -> Build Options"));
                    return;
                }
                if (addDepManifest != null && File.Exists(addDepManifest) && !this._overwriteManifests)
                {
                    buildErrors.Add(new ValidationError("Additional Deployment Manifest already exists. Delete [" + addDepManifest + "] or enable overwriting in File -> Preferences -> Build Options"));
                    return;
                }

                try
                {
                    // Copy to target directory and remove file
                    if (File.Exists(depManifest))
                        File.Delete(depManifest);

                    string depSourceFile = Path.Combine(depDescriptor.BuildDirectory, depDescriptor.ManifestFilename);
                    File.Copy(depSourceFile, depManifest);
                    File.Delete(depSourceFile);

                    if (addDepManifest != null)
                    {
                        if (File.Exists(addDepManifest))
                            File.Delete(addDepManifest);

                        depSourceFile = Path.Combine(depDescriptor.BuildDirectory, depDescriptor.AdditionalManifestFilename);
                        File.Copy(depSourceFile, addDepManifest);
                        File.Delete(depSourceFile);
                    }
                }
                catch (Exception e)
                {
                    buildErrors.Add(new ValidationError("An error occurred moving the deployment manifest to the output directory. Reported error was: " + e.Message));
                    return;
                }

                // Opening folder
                try
                {
                    // Starting a directory path opens it in the shell. Any exception is ignored,
                    // and it also skips recording LastOutputDirectory.
                    if (this._launchOutputDirectory)
                    {
                        Process.Start(depDescriptor.PublishDirectory);
                    }
                    this._project.UserOptions.LastOutputDirectory = depDescriptor.PublishDirectory;
                }
                catch { }

                // Create Deployment Url Page
                try
                {
                    // The page is published after the manifests are in place. LastDeploymentPage
                    // becomes null when no template is configured.
                    var depPagePublisher = new DeploymentPagePublisher(depDescriptor, _project, resolvedProjectData);
                    depPagePublisher.Publish(buildErrors, this._launchPublishPage);

                    _project.UserOptions.LastDeploymentPage = depPagePublisher.DeploymentPageFile;
                }
                catch (Exception e)
                {
                    buildErrors.Add(new ValidationError("An error occurred moving the publish page to the output directory. Reported error was: " + e.Message));
                    return;
                }
            }
        }

        private bool ShouldExitBuild(ValidationErrorCollection buildErrors)
        {
            // With 0 errors and 1 warning, this returns true when IgnoreWarnings is false and
            // false when it is true. Any error always returns true.
            if (buildErrors.Errors.Count > 0 || (!this._project.Properties.IgnoreWarnings && buildErrors.Warnings.Count > 0))
                return true;

            return false;
        }
        private void DeleteBuildDirs()
        {
            try
            {
                // Any deletion exception is swallowed, and it ends the loop for the remaining
                // directories.
                foreach(var buildDir in _buildDirs)
                    if (System.IO.Directory.Exists(buildDir))
                        FileUtils.DeleteDirectoryAndContents(buildDir);
            }
            catch { }

            // The list is cleared whatever happened, so a later build starts with no recorded
            // directories.
            this._buildDirs.Clear();
        }
    }
}
