/*
 * Builds a ClickOnce application manifest from an ApplicationManifestDescriptor, writes it to the
 * build directory and then passes it to the base class for signing. Build first runs Validate. It
 * then fills a manifest object with the identity, the entry point, the config and icon files and
 * the file associations, followed by the descriptor's managed assemblies, standard files, native
 * .manifest files, prerequisites and framework references, in that order. An assembly identity or
 * target path already listed in one of the descriptor's .manifest files is not added a second
 * time. When RetainRegFreeComInfo is set, the manifest from the last build is read back, and its
 * reg-free COM entries replace new file references that have the same target path. Most problems
 * are added to the caller's ValidationErrorCollection and end the build early, but a target file
 * outside BuildDirectory throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BrisaLin.Core;
using ZaldaRo.Libraries.Core;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;

namespace CM.Libraries.ManifestBuilder
{
    /// <summary>
    /// Stateless apart from the descriptor, so one instance can run Build more than once, but each
    /// run overwrites the same destination file.
    /// </summary>
    public class ApplicationManifestBuilder : ManifestBuilder
    {
        /// <summary>
        /// Kept here because the base class stores the descriptor privately as a plain
        /// ManifestDescriptor, and Build needs the application-specific members.
        /// </summary>
        private ApplicationManifestDescriptor _descriptor;

        public ApplicationManifestBuilder(ApplicationManifestDescriptor descriptor)
            : base(descriptor)
        {
            _descriptor = descriptor;
        }

        /// <summary>
        /// Returns true only when this call added no errors, because it compares the count before
        /// and after the checks instead of the whole count. For example, a collection that already
        /// holds 2 errors and then gains 1 for a missing exe ends at 3, which is not 2, so the
        /// result is false. CheckString fails on null, empty and whitespace-only values.
        /// </summary>
        public bool Validate(ValidationErrorCollection buildErrors)
        {
            int preValidationErrorCount = buildErrors.Count;

            if (!CheckString(_descriptor.ExeFileSource))
            {
                buildErrors.Add(new ValidationError("You must specify an Entry Point (.exe) File"));
            }

            if (!CheckString(_descriptor.ManifestFilename))
            {
                buildErrors.Add(new ValidationError("You must specify an Output Directory or Application Manifest File"));
            }

            if (!CheckString(_descriptor.PublishDirectory))
            {
                buildErrors.Add(new ValidationError("You must specify an Output Directory or Application Manifest File"));
            }

            return buildErrors.Count == preValidationErrorCount;
        }


        /// <summary>
        /// Does nothing beyond Validate's errors when validation fails. The steps below run in
        /// order, and each of the early returns leaves the destination file unwritten or unsigned.
        /// </summary>
        public void Build(ValidationErrorCollection buildErrors)
        {
            if (!Validate(buildErrors))
            {
                return;
            }


            // For example, BuildDirectory "C:\build" and ManifestFilename "App.exe.manifest" give
            // "C:\build\App.exe.manifest". The same path is used as the manifest's SourcePath, as
            // the write target and as the place where the previous manifest is looked for.
            string destinationFile = Path.Combine(_descriptor.BuildDirectory, _descriptor.ManifestFilename);


            ApplicationManifest manifest = new ApplicationManifest();
            manifest.IsClickOnceManifest = true;
            manifest.ReadOnly = false;
            manifest.SourcePath = destinationFile;
            manifest.Description = _descriptor.Description;
            manifest.TrustInfo = _descriptor.TrustInfo;
            manifest.SuiteName = _descriptor.SuiteName;
            manifest.ErrorReportUrl = _descriptor.ErrorUrl;

            // The OS version and its support URL are set together, and only when a minimum OS
            // version is given.
            if (!string.IsNullOrEmpty(_descriptor.MinimumOSVersion))
            {
                manifest.OSVersion = _descriptor.MinimumOSVersion;
                manifest.OSSupportUrl = _descriptor.MinimumOSVersionUrl;
            }

            // For example, ApplicationName "Viewer" gives the identity name "Viewer.exe".
            // Otherwise only the file-name part of ExeFileTarget is used.
            string manifestId = _descriptor.UseAppNameAsManifestId ? _descriptor.ApplicationName + ".exe" : Path.GetFileName(_descriptor.ExeFileTarget);


            // The public key token is left empty. Culture and processor architecture come from the
            // descriptor, whose constructor defaults them to "neutral" and "msil".
            manifest.AssemblyIdentity = new AssemblyIdentity(
                manifestId,
                _descriptor.ProductVersion,
                "",
                _descriptor.Culture,
                _descriptor.ProcessorArchitecture
                );

            AssemblyReference exe;

            // The exe becomes both a referenced assembly and the entry point. Its target path goes
            // through GetRelativeTargetFileName, so ExeFileTarget must lie under BuildDirectory.
            if (!string.IsNullOrEmpty(_descriptor.ExeFileSource))
            {
                exe = BuildAssemblyReference(_descriptor.ExeFileSource, _descriptor.ExeFileTarget, buildErrors);
                manifest.AssemblyReferences.Add(exe);
                manifest.EntryPoint = exe;
            }


            FileReference config;

            if (!string.IsNullOrEmpty(_descriptor.ConfigFileSource))
            {
                config = this.BuildFileReference(_descriptor.ConfigFileSource, _descriptor.ConfigFileTarget, buildErrors);
                manifest.FileReferences.Add(config);
                // ConfigFile holds the path relative to the build directory, not the source path.
                // The same applies to IconFile below.
                manifest.ConfigFile = config.TargetPath;
            }

            FileReference icon;

            if (!string.IsNullOrEmpty(_descriptor.IconFileSource))
            {
                icon = this.BuildFileReference(_descriptor.IconFileSource, _descriptor.IconFileTarget, buildErrors);
                manifest.FileReferences.Add(icon);
                manifest.IconFile = icon.TargetPath;
            }


            // File associations
            if (_descriptor.InstallToMachine)
            {

                // Each association adds its icon as a file reference, so every
                // FileAssociationDescriptor needs an IconFileTarget under BuildDirectory. A null
                // target fails inside GetRelativeTargetFileName.
                foreach (FileAssociationDescriptor fileAssociationDescriptor in _descriptor.FileAssociations)
                {
                    FileReference fileAssociationIcon;

                    fileAssociationIcon = this.BuildFileReference(fileAssociationDescriptor.IconFileSource, fileAssociationDescriptor.IconFileTarget, buildErrors);
                    manifest.FileReferences.Add(fileAssociationIcon);

                    FileAssociation fileAssociation = new FileAssociation();

                    fileAssociation.DefaultIcon = fileAssociationIcon.TargetPath;
                    fileAssociation.Description = fileAssociationDescriptor.FileAssociation.Description;
                    fileAssociation.ProgId = fileAssociationDescriptor.FileAssociation.ProgId;
                    fileAssociation.Extension = fileAssociationDescriptor.FileAssociation.FileExtension;

                    // Normalises the extension: "txt" becomes ".txt", and ".txt" stays as it is.
                    if (!fileAssociation.Extension.StartsWith("."))
                    {
                        fileAssociation.Extension = "." + fileAssociation.Extension;
                    }

                    manifest.FileAssociations.Add(fileAssociation);
                }
            }


            ApplicationManifest existingManifest = null;

            // When this is not set, existingManifest stays null, and GetExistingFileRef then
            // returns null for every file.
            if (_descriptor.RetainRegFreeComInfo)
            {
                existingManifest = LoadExistingManifestFile(destinationFile);
            }


            // These manifests only serve as lookup tables for the duplicate checks below. A file
            // that cannot be read makes ManifestReader throw out of Build.
            List<Manifest> manifests = LoadManifests(_descriptor.GetManifestFiles());
            // The previous application manifest among them is deleted below, so what it lists is
            // not left out.
            manifests.RemoveAll(m => existingManifest != null && m.SourcePath == existingManifest.SourcePath);

            // Managed assemblies are matched by identity, so a DLL that a loaded .manifest file
            // already references is skipped even if its path differs.
            foreach (BuildFileReference assRef in _descriptor.GetAssemblyFiles())
            {
                AssemblyReference myassRef = BuildAssemblyReference(assRef, buildErrors);

                bool exists = false;
                foreach (Manifest myManifest in manifests)
                {
                    if (myManifest.AssemblyReferences.Find(myassRef.AssemblyIdentity) != null)
                    {
                        exists = true;
                        break;
                    }
                }

                if (!exists)
                {
                    manifest.AssemblyReferences.Add(myassRef);
                }
            }

            foreach (BuildFileReference fileRef in _descriptor.GetStandardFiles())
            {
                FileReference myfileRef = this.BuildFileReference(fileRef, buildErrors);

                // A reference from the previous manifest carries its COM registration data.
                // GetExistingFileRef has already pointed its source path at the new file.
                FileReference existingFileRef = GetExistingFileRef(existingManifest, myfileRef);

                if (existingFileRef != null)
                {
                    myfileRef = existingFileRef;
                }

                bool exists = false;
                foreach (Manifest myManifest in manifests)
                {
                    // Standard files are matched by target path, not by identity, because plain
                    // files have no assembly identity.
                    if (myManifest.FileReferences.FindTargetPath(myfileRef.TargetPath) != null)
                    {
                        exists = true;
                        break;
                    }
                }

                if (!exists)
                {
                    manifest.FileReferences.Add(myfileRef);
                }
            }

            foreach (BuildFileReference fileRef in _descriptor.GetManifestFiles())
            {
                // The previous application manifest found among the .manifest files is deleted and
                // not referenced. If the deletion fails, the whole build stops before anything is
                // written.
                if (existingManifest != null && fileRef.SourceFile == existingManifest.SourcePath)
                {
                    try
                    {
                        File.Delete(fileRef.SourceFile);
                        continue;
                    }
                    catch (Exception ex)
                    {
                        buildErrors.Add(new ValidationError(string.Format("Cannot delete existing .exe.manifest file {0}. {1}", fileRef.SourceFile, ex.Message)));
                        return;
                    }
                }

                // Native assemblies take their identity from the manifest XML and are then matched
                // by identity, like the managed ones.
                AssemblyReference myassRef = BuildAssemblyManifestReference(fileRef, buildErrors);

                bool exists = false;
                foreach (Manifest myManifest in manifests)
                {
                    if (myManifest.AssemblyReferences.Find(myassRef.AssemblyIdentity) != null)
                    {
                        exists = true;
                        break;
                    }
                }

                if (!exists)
                {
                    manifest.AssemblyReferences.Add(myassRef);
                }
            }

            // Prerequisites are referenced by file name only, are flagged so they are not
            // deployed, and go through no duplicate check.
            foreach (ZaldaRo.Configuration.PrerequisiteAssembly prerequisiteAssembly in _descriptor.Prerequisites)
            {
                AssemblyReference prereqAssRef = new AssemblyReference(prerequisiteAssembly.FileName);

                prereqAssRef.IsPrerequisite = true;

                manifest.AssemblyReferences.Add(prereqAssRef);
            }

            // Each framework level adds the runtime references of all lower levels in the 2.0–3.5
            // line. For example, "3.5" adds the 2.0, 3.0 and 3.5 references and sets "3.5". "4.0"
            // and "4.0 Client" both map to "4.0". Any other value, including null, adds no
            // framework reference and leaves TargetFrameworkVersion untouched.
            if (_descriptor.MinimumDotNetFramework == "2.0")
            {
                manifest.AssemblyReferences.Add(GetDotNet2PrereqAssemblyRef());
                manifest.TargetFrameworkVersion = "2.0";
            }
            else if (_descriptor.MinimumDotNetFramework == "3.0")
            {
                manifest.AssemblyReferences.Add(GetDotNet2PrereqAssemblyRef());
                manifest.AssemblyReferences.Add(GetDotNet3PrereqAssemblyRef());
                manifest.TargetFrameworkVersion = "3.0";
            }
            else if (_descriptor.MinimumDotNetFramework == "3.5")
            {
                manifest.AssemblyReferences.Add(GetDotNet2PrereqAssemblyRef());
                manifest.AssemblyReferences.Add(GetDotNet3PrereqAssemblyRef());
                manifest.AssemblyReferences.Add(GetDotNet35PrereqAssemblyRef());
                manifest.TargetFrameworkVersion = "3.5";
            }
            else if (_descriptor.MinimumDotNetFramework == "4.0 Client" || _descriptor.MinimumDotNetFramework == "4.0")
            {
                manifest.AssemblyReferences.Add(GetDotNet4PrereqAssemblyRef());
                manifest.TargetFrameworkVersion = "4.0";
            }
            else if (_descriptor.MinimumDotNetFramework == "4.5" || _descriptor.MinimumDotNetFramework == "4.5.1" || _descriptor.MinimumDotNetFramework == "4.5.2")
            {
                manifest.AssemblyReferences.Add(GetDotNet4PrereqAssemblyRef());
                manifest.TargetFrameworkVersion = _descriptor.MinimumDotNetFramework;
            }

            // Files are resolved before UpdateFileInfo reads their sizes and hashes. Validate then
            // records its findings in OutputMessages, and ContainsErrors reads them from there.
            manifest.ResolveFiles();
            manifest.UpdateFileInfo();
            manifest.Validate();
            // Stops before writing on any error, and also on warnings unless IgnoreWarnings is
            // set. Every message is copied into buildErrors either way.
            if (ContainsErrors(manifest, buildErrors))
            {
                return;
            }
            ManifestWriter.WriteManifest(manifest, destinationFile);

            // Signing runs only when the write left no errors or blocking warnings.
            if (ContainsErrors(manifest, buildErrors))
            {
                return;
            }

            // SignManifest returns at once when the descriptor turns signing off.
            SignManifest(destinationFile, buildErrors);
        }

        /// <summary>
        /// Reads every file in the list, in order, with ManifestReader, and puts no try/catch
        /// around the reads.
        /// </summary>
        private List<Manifest> LoadManifests(List<BuildFileReference> fileRefs)
        {
            List<Manifest> manifests = new List<Manifest>();

            foreach (BuildFileReference br in fileRefs)
            {
                manifests.Add(ManifestReader.ReadManifest(br.SourceFile, false));
            }

            return manifests;
        }

        /// <summary>
        /// Returns the old reference with the same target path only if that reference has reg-free
        /// COM data. A match without such data does not end the search. The returned object is
        /// changed in place: its SourcePath is moved to the new file, and each COM class's private
        /// threadingModel field is overwritten through reflection with the result of Capitalise,
        /// because ComClass exposes no setter for it.
        /// </summary>
        private FileReference GetExistingFileRef(ApplicationManifest existingManifest, FileReference fileReference)
        {
            if (existingManifest == null)
            {
                return null;
            }

            foreach (FileReference existingFileRef in existingManifest.FileReferences)
            {
                if (existingFileRef.TargetPath == fileReference.TargetPath)
                {
                    if (existingFileRef.HasRegFreeComData())
                    {
                        existingFileRef.SourcePath = fileReference.SourcePath;

                        if (existingFileRef.ComClasses != null)
                        {
                            foreach (ComClass comClass in existingFileRef.ComClasses)
                            {
                                FieldInfo field = typeof(ComClass).GetField("threadingModel", BindingFlags.Instance | BindingFlags.NonPublic);
                                field.SetValue(comClass, comClass.ThreadingModel.Capitalise());
                            }
                        }

                        return existingFileRef;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// With UseDotDeploy set, the file looked for is the manifest name plus ".deploy", for
        /// example "App.exe.manifest.deploy". A file that exists but cannot be read as an
        /// application manifest is deleted, and null is returned.
        /// </summary>
        private ApplicationManifest LoadExistingManifestFile(string manifestFilename)
        {
            string existingManifestName = manifestFilename;

            if (_descriptor.UseDotDeploy)
            {
                existingManifestName += ".deploy";
            }

            if (File.Exists(existingManifestName))
            {
                try
                {
                    return ManifestReader.ReadManifest("ApplicationManifest", existingManifestName, false) as ApplicationManifest;
                }
                catch
                {
                    File.Delete(existingManifestName);
                }
            }

            return null;
        }

        /// <summary>
        /// Prerequisite references carry only an identity and are never copied into the deployment.
        /// The three methods below build the same kind of reference with other identities.
        /// </summary>
        private AssemblyReference GetDotNet2PrereqAssemblyRef()
        {
            AssemblyReference dotnet2PrereqAssemblyRef = new AssemblyReference();
            dotnet2PrereqAssemblyRef.AssemblyIdentity = new AssemblyIdentity("Microsoft.Windows.CommonLanguageRuntime", "2.0.50727.0");
            dotnet2PrereqAssemblyRef.IsPrerequisite = true;

            return dotnet2PrereqAssemblyRef;
        }

        private AssemblyReference GetDotNet3PrereqAssemblyRef()
        {
            AssemblyReference dotnet3PrereqAssemblyRef = new AssemblyReference();
            dotnet3PrereqAssemblyRef.AssemblyIdentity = new AssemblyIdentity("WindowsBase", "3.0.0.0", "31bf3856ad364e35", "neutral", "msil");
            dotnet3PrereqAssemblyRef.IsPrerequisite = true;

            return dotnet3PrereqAssemblyRef;
        }

        private AssemblyReference GetDotNet35PrereqAssemblyRef()
        {
            AssemblyReference dotnet35PrereqAssemblyRef = new AssemblyReference();
            dotnet35PrereqAssemblyRef.AssemblyIdentity = new AssemblyIdentity("System.Core", "3.5.0.0", "b77a5c561934e089", "neutral", "msil");
            dotnet35PrereqAssemblyRef.IsPrerequisite = true;

            return dotnet35PrereqAssemblyRef;
        }

        private AssemblyReference GetDotNet4PrereqAssemblyRef()
        {
            AssemblyReference dotnet4PrereqAssemblyRef = new AssemblyReference();
            dotnet4PrereqAssemblyRef.AssemblyIdentity = new AssemblyIdentity("Microsoft.Windows.CommonLanguageRuntime", "4.0.30319.0");
            dotnet4PrereqAssemblyRef.IsPrerequisite = true;

            return dotnet4PrereqAssemblyRef;
        }

        /// <summary>
        /// Order matters here: the identity set below replaces whatever the path-based constructor
        /// gave, and the download-group settings are copied last.
        /// </summary>
        private AssemblyReference BuildAssemblyReference(BuildFileReference fileRef, ValidationErrorCollection buildErrors)
        {
            AssemblyReference myassRef = BuildAssemblyReference(fileRef.SourceFile, fileRef.TargetFile, buildErrors);
            myassRef.ReferenceType = AssemblyReferenceType.ManagedAssembly;
            // Known before the lookup in the .manifest files, which matches by identity.
            myassRef.AssemblyIdentity = AssemblyIdentity.FromManagedAssembly(fileRef.SourceFile);
            CopyReferenceInfo(fileRef, myassRef);
            return myassRef;
        }

        /// <summary>
        /// Mirrors the managed overload, but marks the reference as native and reads the identity
        /// from the manifest file.
        /// </summary>
        private AssemblyReference BuildAssemblyManifestReference(BuildFileReference fileRef, ValidationErrorCollection buildErrors)
        {
            AssemblyReference myassRef = BuildAssemblyManifestReference(fileRef.SourceFile, fileRef.TargetFile, buildErrors);
            myassRef.ReferenceType = AssemblyReferenceType.NativeAssembly;
            myassRef.AssemblyIdentity = AssemblyIdentity.FromManifest(fileRef.SourceFile);
            CopyReferenceInfo(fileRef, myassRef);
            return myassRef;
        }

        /// <summary>
        /// Standard files get only the target path and the download-group and data-file settings.
        /// No identity is set.
        /// </summary>
        private FileReference BuildFileReference(BuildFileReference fileRef, ValidationErrorCollection buildErrors)
        {
            FileReference myfileRef = this.BuildFileReference(fileRef.SourceFile, fileRef.TargetFile, buildErrors);
            CopyReferenceInfo(fileRef, myfileRef);
            return myfileRef;
        }

        private AssemblyReference BuildAssemblyReference(string sourceFile, string targetFile, ValidationErrorCollection buildErrors)
        {
            AssemblyReference myrefAssembly = new AssemblyReference(sourceFile);

            myrefAssembly.TargetPath = GetRelativeTargetFileName(targetFile);

            return myrefAssembly;
        }

        private AssemblyReference BuildAssemblyManifestReference(string sourceFile, string targetFile, ValidationErrorCollection buildErrors)
        {
            AssemblyReference myRefAssembly = new AssemblyReference(sourceFile);

            myRefAssembly.TargetPath = GetRelativeTargetFileName(targetFile);

            return myRefAssembly;
        }

        private FileReference BuildFileReference(string sourceFile, string targetFile, ValidationErrorCollection buildErrors)
        {
            FileReference myrefFile = new FileReference(sourceFile);

            myrefFile.TargetPath = GetRelativeTargetFileName(targetFile);

            return myrefFile;
        }

        /// <summary>
        /// A non-empty DownloadGroup makes the reference optional and places it in that group,
        /// while an empty group leaves the defaults. IsDataFile is set only on file references, and
        /// only FileType.Data makes it true.
        /// </summary>
        private void CopyReferenceInfo(BuildFileReference from, BaseReference to)
        {
            if (!string.IsNullOrEmpty(from.DownloadGroup))
            {
                to.IsOptional = true;
                to.Group = from.DownloadGroup;
            }

            if (to is FileReference)
            {
                ((FileReference)to).IsDataFile = from.FileType == FileType.Data;
            }
        }

        /// <summary>
        /// Turns an absolute path under BuildDirectory into a relative one. With BuildDirectory
        /// "C:\build\" and "C:\build\bin\a.dll", the trimmed length 8 plus 1 gives the start index
        /// 9 and the result "bin\a.dll". The same happens when BuildDirectory has no trailing
        /// backslash. A path that does not start with BuildDirectory throws.
        /// </summary>
        private string GetRelativeTargetFileName(string sourceFileName)
        {
            if (!sourceFileName.StartsWith(_descriptor.BuildDirectory))
            {
                throw new InvalidOperationException("Source file not under build directory");
            }

            return sourceFileName.Substring(_descriptor.BuildDirectory.TrimEnd('\\').Length + 1);
        }

        private BaseReference AddReference(string file, Manifest manifest)
        {
            AssemblyIdentity identity = AssemblyIdentity.FromManagedAssembly(file);

            if (identity != null)
            {
                AssemblyReference reference = new AssemblyReference(file);
                manifest.AssemblyReferences.Add(file);
                return null;
            }
            else
            {
                return null;
            }
        }
    }
}
