/*
 * Builds a project's application and deployment manifests into temporary build directories and,
 * for a full build, copies the results into the publish directory. ProjectResolver supplies both
 * descriptors, the application manifest is built first, and the deployment manifest is then built
 * against the finished application manifest file. Every problem goes into the shared
 * ValidationErrorCollection rather than being thrown, and ShouldExitBuild checks that collection
 * after each stage to decide whether to go on. Each build directory is recorded in _buildDirs and
 * deleted in a finally block, so both Validate and Build clean up after themselves even on early
 * return or exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using ZaldaRo.Configuration;
using ZaldaRo.Core;

namespace ZaldaRo.ManifestBuilder
{
    //-----------------------------------------------------------------------
    public class ProjectBuilder
    {
        //-------------------------------------------------------------------
        public ProjectBuilder(Project project, bool overwriteManifests, bool createOutputDir, bool launchPublishPage, bool launchOutputDirectory)
        {
            // Only stores the options; no file system work happens until Validate or Build is
            // called.
            _overwriteManifests = overwriteManifests;
            _launchPublishPage = launchPublishPage;
            _launchOutputDirectory = launchOutputDirectory;
            _createOutputDir = createOutputDir;
            _project = project;
        }

        //-------------------------------------------------------------------
        public void Validate(ValidationErrorCollection validationErrors)
        {
            try
            {
                // Build the manifests to a temporary directory, so we don't end up
                // jumping around on the network, or updating the publish directory until
                // we know we've got a clean build
                DeploymentManifestDescriptor depDescriptor;
                // The outputs are never used after the call: validation runs the whole temporary
                // build and throws the result away.
                ApplicationManifestDescriptor appDescriptor;
                ResolvedProjectData resolvedProjectData;
                BuildToBuildDir(validationErrors, out depDescriptor, out appDescriptor, out resolvedProjectData);
            }
            finally
            {
                // Delete the build directories 
                DeleteBuildDirs();

                // Runs after the build directories are deleted, so the caller always sees a
                // de-duplicated list, even when the build stops early or throws.
                validationErrors.RemoveDuplicates();
            }
        }

        //-------------------------------------------------------------------
        public void Build(ValidationErrorCollection buildErrors, out bool projectEdited)
        {
            try
            {
                // Build the manifests to a temporary directory, so we don't end up
                // jumping around on the network, or updating the publish directory until
                // we know we've got a clean build
                DeploymentManifestDescriptor depDescriptor;
                ApplicationManifestDescriptor appDescriptor;
                ResolvedProjectData resolvedProjectData;
                // Nothing is published if this step reports errors, or warnings that are not
                // ignored, so the publish directory keeps its earlier contents.
                BuildToBuildDir(buildErrors,out depDescriptor, out appDescriptor, out resolvedProjectData);

                if (ShouldExitBuild(buildErrors))
                {
                    return;
                }

                PublishBuild(buildErrors, depDescriptor, appDescriptor, resolvedProjectData);

                // The return value is discarded; any publish errors stay in buildErrors for the
                // caller.
                ShouldExitBuild(buildErrors);
            }
            finally
            {
                // Delete the build directories 
                DeleteBuildDirs();

                buildErrors.RemoveDuplicates();

                if (_project.GeneralInformation.AutoIncrementVersion)
                {
                    _project.GeneralInformation.ApplicationVersion.Revision++;
                    projectEdited = true;
                }
                else
                {
                    projectEdited = false;
                }
            }
        }

        //-------------------------------------------------------------------
        private void BuildToBuildDir(ValidationErrorCollection buildErrors, out DeploymentManifestDescriptor depDescriptor, out ApplicationManifestDescriptor appDescriptor, out ResolvedProjectData resolvedProjectData)
        {
            ProjectResolver resolver = new ProjectResolver(_project, buildErrors);
            resolvedProjectData = resolver.ProjectData;
            // Out parameters must be assigned before any return, so depDescriptor stays null if
            // the method returns early.
            depDescriptor = null;
            appDescriptor = null;
            appDescriptor = resolver.ResolveApplicationManifest(buildErrors);
            // The directory is registered before the error check, so DeleteBuildDirs removes it
            // even if resolution reported errors.
            _buildDirs.Add(appDescriptor.BuildDirectory);

            if (ShouldExitBuild(buildErrors))
            {
                return;
            }

            depDescriptor = resolver.ResolveDeploymentManifest(buildErrors);
            _buildDirs.Add(depDescriptor.BuildDirectory);

            if (ShouldExitBuild(buildErrors))
            {
                return;
            }

            //Validate that the output directory exist for the deployment manifest
            if (!_createOutputDir && !Directory.Exists(depDescriptor.PublishDirectory))
            {
                // This error does not return at once. The check after both manifest validations
                // stops the build, so validation messages are still collected alongside it.
                buildErrors.Add(new ValidationError(string.Format("Output directory [{0}] does not exist. Please create it, or enable 'Create output directories' in File -> Preferences -> Build Options", depDescriptor.PublishDirectory)));
            }

            ApplicationManifestBuilder appBuilder = new ApplicationManifestBuilder(appDescriptor);
            DeploymentManifestBuilder depBuilder = new DeploymentManifestBuilder(depDescriptor);

            //Validate both manifests
            appBuilder.Validate(buildErrors);
            // Both validations run before the single check, so the caller gets the problems from
            // both manifests in one pass.
            depBuilder.Validate(buildErrors);
            if (ShouldExitBuild(buildErrors))
            {
                return;
            }

            // build the application manifest
            appBuilder.Build(buildErrors);
            // An application manifest that failed to build must not be referenced by the
            // deployment manifest, so the build stops here.
            if (ShouldExitBuild(buildErrors))
            {
                return;
            }

            // resolve public key info from application manifest
            depDescriptor.ApplicationManifest = System.IO.Path.Combine(appDescriptor.BuildDirectory, appDescriptor.ManifestFilename);

            // build the deployment manifest
            depBuilder.Build(buildErrors);

            // The result is ignored here; Build checks the same collection again before
            // publishing.
            ShouldExitBuild(buildErrors);
        }

        //-------------------------------------------------------------------
        private void PublishBuild(ValidationErrorCollection buildErrors, DeploymentManifestDescriptor depDescriptor, ApplicationManifestDescriptor appDescriptor, ResolvedProjectData resolvedProjectData)
        {
            //Output directory should never be null
            if (!Directory.Exists(depDescriptor.PublishDirectory))
            {
                // The directory is created only at publish time; during the temporary build, a
                // missing directory is already an error when creation is disabled.
                if (_createOutputDir)
                {
                    try
                    {
                        Directory.CreateDirectory(depDescriptor.PublishDirectory);
                    }
                    catch(Exception ex)
                    {
                        buildErrors.Add(new ValidationError(string.Format("Could not create output directory [{0}]. Reason: {1}", depDescriptor.PublishDirectory, ex.Message)));
                        return;
                    }
                }
                else
                {
                    buildErrors.Add(new ValidationError(string.Format("Output directory [{0}] does not exist. Please create it, or enable 'Create output directories' in File -> Preferences -> Build Options", depDescriptor.PublishDirectory)));
                    return;
                }
            }

            // publish the application manifest
            if (appDescriptor != null)
            {
                // make publish directory
                if (Directory.Exists(appDescriptor.PublishDirectory))
                {
                    if(!_overwriteManifests)
                    {
                        buildErrors.Add(new ValidationError(string.Format("Output directory already exists. Delete [{0}] or enable overwriting in File -> Preferences -> Build Options", appDescriptor.PublishDirectory)));
                        return;
                    }
                    else
                    {
                        try
                        {
                            // When overwriting is enabled, the existing application publish
                            // directory is removed as a whole before the fresh build is copied in.
                            FileUtils.RenameAndThenDeleteDirectoryAndContents(appDescriptor.PublishDirectory);
                        }
                        catch(Exception ex)
                        {
                            buildErrors.Add(new ValidationError(string.Format("Unable to delete output directory [{0}]. Please check folder permissions. Reported error was: '{1}'", appDescriptor.PublishDirectory, ex.Message)));
                            return;
                        }
                    }
                }

                // move build to publish
                try
                {
                    // This is a copy rather than a move; the build copy is deleted separately
                    // below, and DeleteBuildDirs removes whatever is left.
                    FileUtils.CopyDirectory(appDescriptor.BuildDirectory, appDescriptor.PublishDirectory);
                }
                catch (Exception ex)
                {
                    buildErrors.Add(new ValidationError("An error occurred moving the build to the output directory. Reported error was: " + ex.Message));
                    return;
                }

                try
                {
                    //Try to cleanup the app build directory.
                    FileUtils.DeleteDirectoryAndContents(appDescriptor.BuildDirectory);
                }
                catch
                {
                    //maybe we couldnt delete some files in the directory because of permission issues, but if so its no biggy, so ignore the error.
                }
            }

            // publish the deployment manifest
            if (depDescriptor != null)
            {
                string depPublishManifestFilename = Path.Combine(depDescriptor.PublishDirectory, depDescriptor.ManifestFilename);
                string depPublishAdditionalManifestFilename = null;
                if (!string.IsNullOrEmpty(depDescriptor.AdditionalManifestFilename))
                {
                    depPublishAdditionalManifestFilename = Path.Combine(depDescriptor.PublishDirectory, depDescriptor.AdditionalManifestFilename);
                }

                // When an additional manifest name is set, an existing main manifest does not
                // block publishing. Only the additional file is checked below, and the main file
                // is then replaced.
                if (File.Exists(depPublishManifestFilename) && depPublishAdditionalManifestFilename == null && !_overwriteManifests)
                {
                    buildErrors.Add(new ValidationError(string.Format("Deployment Manifest already exists. Delete [{0}] or enable overwriting in File -> Preferences -> Build Options", depPublishManifestFilename)));
                    return;
                }

                if (depPublishAdditionalManifestFilename != null && File.Exists(depPublishAdditionalManifestFilename) && !_overwriteManifests)
                {
                    buildErrors.Add(new ValidationError(string.Format("Additional Deployment Manifest already exists. Delete [{0}] or enable overwriting in File -> Preferences -> Build Options", depPublishAdditionalManifestFilename)));
                    return;
                }

                // move deployment manifest
                try
                {
                    // File.Copy without the overwrite argument throws if the target exists, so the
                    // old manifest is deleted first. Copying and then deleting the source lets the
                    // move work across volumes.
                    if (File.Exists(depPublishManifestFilename))
                    {
                        File.Delete(depPublishManifestFilename);
                    }

                    string depTempManifestFilename = Path.Combine(depDescriptor.BuildDirectory, depDescriptor.ManifestFilename);
                    File.Copy(depTempManifestFilename, depPublishManifestFilename);
                    File.Delete(depTempManifestFilename);


                    // move additional deployment manifest
                    if (depPublishAdditionalManifestFilename != null)
                    {
                        if (File.Exists(depPublishAdditionalManifestFilename))
                        {
                            File.Delete(depPublishAdditionalManifestFilename);
                        }

                        // The additional manifest is read from the same build directory as the
                        // main manifest.
                        string depTempAdditionalManifestFilename = Path.Combine(depDescriptor.BuildDirectory, depDescriptor.AdditionalManifestFilename);
                        File.Copy(depTempAdditionalManifestFilename, depPublishAdditionalManifestFilename);
                        File.Delete(depTempAdditionalManifestFilename);
                    }
                }
                catch (Exception ex)
                {
                    buildErrors.Add(new ValidationError("An error occurred moving the deployment manifest to the output directory. Reported error was: " + ex.Message));
                    return;
                }

                //Launch the output directory
                try
                {
                    // The directory path is passed to Process.Start so it opens in the shell. If
                    // that throws, the empty catch skips the LastOutputDirectory assignment below
                    // as well.
                    if (_launchOutputDirectory)
                    {
                        Process.Start(depDescriptor.PublishDirectory);
                    }

                    //Also store this as the last output directory in the userproject file
                    _project.UserOptions.LastOutputDirectory = depDescriptor.PublishDirectory;
                }
                catch{}
                


                // move publish page      
                try
                {
                    // The page publisher gets the resolved project data, the same buildErrors
                    // collection and the launch flag, and reports its own problems into that
                    // collection.
                    DeploymentPagePublisher depPublisher = new DeploymentPagePublisher(depDescriptor, _project, resolvedProjectData);
                    depPublisher.Publish(buildErrors, _launchPublishPage);

                    //Store the last deployment page
                    _project.UserOptions.LastDeploymentPage = depPublisher.DeploymentPageFile;

                }
                catch (Exception ex)
                {
                    // Publishing has already finished by this point, so a failure here is only
                    // recorded and the manifests stay published.
                    buildErrors.Add(new ValidationError("An error occurred moving the publish page to the output directory. Reported error was: " +  ex.Message));
                }
            }
        }

        //-------------------------------------------------------------------
        private bool ShouldExitBuild(ValidationErrorCollection buildErrors)
        {
            // Any error stops the build. Warnings stop it only when the project does not ignore
            // them: with 0 errors, 2 warnings and IgnoreWarnings false the result is true, and
            // with IgnoreWarnings true it is false.
            if (buildErrors.Errors.Count > 0 ||
               (!_project.Properties.IgnoreWarnings && buildErrors.Warnings.Count > 0))
            {
                return true;
            }  

            return false;
        }

        //-------------------------------------------------------------------
        private void DeleteBuildDirs()
        {
            // A single try wraps the whole loop, so one exception leaves the remaining directories
            // in place.
            try
            {
                foreach (string dir in _buildDirs)
                {
                    if (Directory.Exists(dir))
                    {
                        //  Returns even if permissions errors
                        FileUtils.DeleteDirectoryAndContents(dir);
                    }
                }
            }
            catch
            {
                //Ignore build directory delete error
            }
            
            // Runs even after a failed delete, so entries are never retried and a reused builder
            // starts with an empty list.
            _buildDirs.Clear();
        }

        //-------------------------------------------------------------------
        private Project _project;
        private bool _overwriteManifests;
        private bool _launchPublishPage;
        private bool _launchOutputDirectory;
        private bool _createOutputDir;
        /// <summary>
        /// Collects every build directory created during a run; it is only emptied by
        /// DeleteBuildDirs, which lets the same instance run Validate or Build again.
        /// </summary>
        private readonly List<string> _buildDirs = new List<string>();
    }
}
