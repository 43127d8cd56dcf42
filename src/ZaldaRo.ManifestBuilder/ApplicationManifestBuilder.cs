/*
 * Builds and writes the application manifest for a deployment from an
 * ApplicationManifestDescriptor, reporting problems into a ValidationErrorCollection. Build first
 * runs Validate, then fills an ApplicationManifest with identity, entry point, config, icon, file
 * associations, the descriptor's assembly, standard and assembly-manifest files, prerequisites and
 * framework references, and finally resolves, writes and signs it. A file that another .manifest
 * file already references is left out of this manifest. When RetainRegFreeComInfo is set, the
 * previously built manifest is read so its reg-free COM entries can be reused, and its file on
 * disk is deleted. All target paths are made relative to the descriptor's BuildDirectory, and
 * every target must lie under it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ZaldaRo.Configuration;
using ZaldaRo.Core;
using System.Linq;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;

namespace ZaldaRo.ManifestBuilder
{
    public class ApplicationManifestBuilder : ManifestBuilder
    {
        /// <summary>
        /// The same descriptor passed to the base constructor, kept here with its
        /// application-specific type so Build can read its extra properties.
        /// </summary>
        private ApplicationManifestDescriptor _descriptor;

        public ApplicationManifestBuilder(ApplicationManifestDescriptor descriptor)
            : base(descriptor)
        {
            _descriptor = descriptor;
        }

        /// <summary>
        /// Returns true only if no errors were added by this call; errors already in the collection
        /// do not make it fail, because the check compares against the count on entry.
        /// </summary>
        public bool Validate(ValidationErrorCollection buildErrors)
        {
            int errorCount = buildErrors.Count;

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

            return buildErrors.Count == errorCount;
        }

        /// <summary>
        /// Returns early without touching disk if Validate adds errors. After the manifest passes
        /// its checks, it is written to BuildDirectory\ManifestFilename and then signed; both steps
        /// are skipped if ContainsErrors reports errors.
        /// </summary>
        public void Build(ValidationErrorCollection buildErrors)
        {
            if (!Validate(buildErrors))
            {
                return;
            }

            // The output path, and also the path the previous manifest is looked for when reg-free
            // COM data is retained.
            string applicationManifestFilename = Path.Combine(_descriptor.BuildDirectory, _descriptor.ManifestFilename);

            // Build application manifest contents
            ApplicationManifest applicationManifest = new ApplicationManifest();
            applicationManifest.IsClickOnceManifest = true;
            applicationManifest.ReadOnly = false;
            applicationManifest.SourcePath = applicationManifestFilename;

            applicationManifest.Description = _descriptor.Description;
            applicationManifest.TrustInfo = _descriptor.TrustInfo;
            applicationManifest.SuiteName = _descriptor.SuiteName;
            applicationManifest.ErrorReportUrl = _descriptor.ErrorUrl;

            // OS version and its support URL are set together, and only when a minimum OS version
            // is given.
            if (!string.IsNullOrEmpty(_descriptor.MinimumOSVersion))
            {
                applicationManifest.OSVersion = _descriptor.MinimumOSVersion;
                applicationManifest.OSSupportUrl = _descriptor.MinimumOSVersionUrl;
            }

            // The signing flag doubles as the UseApplicationTrust switch; product, publisher and
            // support URL are copied only when it is on.
            applicationManifest.UseApplicationTrust = _descriptor.SignManifests;
            if (applicationManifest.UseApplicationTrust)
            {
                applicationManifest.Product = _descriptor.ApplicationName;
                applicationManifest.Publisher = _descriptor.Publisher;
                applicationManifest.SupportUrl = _descriptor.SupportUrl;
            }

            // Example: with UseAppNameAsManifestId and ApplicationName "Foo" the id is "Foo.exe";
            // otherwise it is the file name of ExeFileTarget, whatever its folder.
            string manifestId = _descriptor.UseAppNameAsManifestId ? _descriptor.ApplicationName + ".exe" : Path.GetFileName(_descriptor.ExeFileTarget);

            // Copy in assembly identity
            applicationManifest.AssemblyIdentity = new AssemblyIdentity(manifestId, _descriptor.ProductVersion, string.Empty, _descriptor.Culture, _descriptor.ProcessorArchitecture);

            // Main file goes in without a download group so it will always be downloaded

            // Add entry point and config file, if there is one
            AssemblyReference entryPoint;
            if (!string.IsNullOrEmpty(_descriptor.ExeFileSource))
            {
                entryPoint = BuildAssemblyReference(_descriptor.ExeFileSource, _descriptor.ExeFileTarget, buildErrors);
                applicationManifest.AssemblyReferences.Add(entryPoint);
                // The same reference object is both listed and marked as the entry point.
                applicationManifest.EntryPoint = entryPoint;
            }

            if (!string.IsNullOrEmpty(_descriptor.ConfigFileSource))
            {
                FileReference config = BuildFileReference(_descriptor.ConfigFileSource, _descriptor.ConfigFileTarget, buildErrors);
                applicationManifest.FileReferences.Add(config);
                // The manifest records the config file by its path relative to BuildDirectory, not
                // by its source path.
                applicationManifest.ConfigFile = config.TargetPath;
            }

            // Add icon if we have one
            if (!string.IsNullOrEmpty(_descriptor.IconFileSource))
            {
                FileReference iconFile = BuildFileReference(_descriptor.IconFileSource, _descriptor.IconFileTarget, buildErrors);
                applicationManifest.FileReferences.Add(iconFile);
                applicationManifest.IconFile = iconFile.TargetPath;
            }

            // Add file associations
            if (_descriptor.InstallToMachine)
            {
                // Only reached when InstallToMachine is true, and FileAssociations must then be
                // set, since foreach on a null list throws. Each association's icon is added as a
                // file reference of its own.
                foreach (FileAssociationDescriptor association in _descriptor.FileAssociations)
                {
                    FileReference fileAssociationIcon = BuildFileReference(association.IconFileSource, association.IconFileTarget, buildErrors);
                    applicationManifest.FileReferences.Add(fileAssociationIcon);

                    Microsoft.Build.Tasks.Deployment.ManifestUtilities.FileAssociation fileAssociation = new Microsoft.Build.Tasks.Deployment.ManifestUtilities.FileAssociation();
                    fileAssociation.DefaultIcon = fileAssociationIcon.TargetPath;
                    fileAssociation.Description = association.FileAssociation.Description;
                    fileAssociation.ProgId = association.FileAssociation.ProgId;
                    fileAssociation.Extension = association.FileAssociation.FileExtension;
                    // A missing leading dot is added, so "txt" becomes ".txt" while ".txt" stays
                    // as is.
                    if (!fileAssociation.Extension.StartsWith("."))
                    {
                        fileAssociation.Extension = "." + fileAssociation.Extension;
                    }
                    
                    applicationManifest.FileAssociations.Add(fileAssociation);
                }
            }

            ApplicationManifest existingManifest = null;
            if (_descriptor.RetainRegFreeComInfo)
            {
                // Null when no earlier manifest exists or it could not be read; every later use of
                // existingManifest allows for null.
                existingManifest = LoadExistingManifestFile(applicationManifestFilename);
            }

            // Fetch the .manifest files now so we can calculate whether we need to reference assemblies
            List<Manifest> existingManifests = this.LoadManifests(_descriptor.GetManifestFiles());            
            // The previous application manifest among them is deleted below, so what it lists is
            // not left out.
            existingManifests.RemoveAll(m => existingManifest != null && m.SourcePath == existingManifest.SourcePath);

            // Process assembly references
            foreach (BuildFileReference assemblyFile in _descriptor.GetAssemblyFiles())
            {                
                // The identity is set inside this call, which the identity lookup below depends
                // on.
                AssemblyReference fileRef = BuildAssemblyReference(assemblyFile, buildErrors);                

                // Check to see if this is already referenced elsewhere in .manifest files
                bool alreadyReferenced = false;
                // Matching is by assembly identity, so a same-named file with another version is
                // still added here.
                foreach (Manifest m in existingManifests)
                {
                    if (m.AssemblyReferences.Find(fileRef.AssemblyIdentity) != null)
                    {
                        alreadyReferenced = true;
                        break;
                    }
                }

                if (!alreadyReferenced)
                {
                    applicationManifest.AssemblyReferences.Add(fileRef);
                }
            }

            // Process misc files
            foreach (BuildFileReference miscFile in _descriptor.GetStandardFiles())
            {                
                FileReference fileRef = BuildFileReference(miscFile, buildErrors);
                // An earlier entry with the same target path and reg-free COM data replaces the
                // new reference, so its COM registration info carries into the new manifest.
                FileReference existingFileRef = GetExistingFileRef(existingManifest, fileRef);
                if (existingFileRef != null)
                {
                    fileRef = existingFileRef;
                }

                // Check to see if this is already referenced elsewhere in .manifest files
                bool alreadyReferenced = false;
                foreach (Manifest m in existingManifests)
                {
                    // Plain files are matched by target path rather than identity.
                    if (m.FileReferences.FindTargetPath(fileRef.TargetPath) != null)
                    {
                        alreadyReferenced = true;
                        break;
                    }
                }

                if (!alreadyReferenced)
                {
                    applicationManifest.FileReferences.Add(fileRef);
                }
            }

            // Process manifest references
            foreach (BuildFileReference manifestFile in _descriptor.GetManifestFiles())
            {                
                //If the input manifest does not already contain the reg-free COM data for one of its file references, then
                //we should remove the input manifest from source file list since the input manifest is transient and is
                //going to contribute to the reg-free COM data of one of our file references.
                if (existingManifest != null && manifestFile.SourceFile == existingManifest.SourcePath)
                {
                    // The earlier application manifest is deleted from disk and not referenced; if
                    // deletion fails, an error is added and Build returns, so nothing is written
                    // or signed.
                    try
                    {
                        File.Delete(manifestFile.SourceFile);
                        continue;
                    }
                    catch(Exception ex)
                    {
                        buildErrors.Add(new ValidationError(string.Format("Cannot delete existing .exe.manifest file {0}. {1}", manifestFile.SourceFile, ex.Message)));
                        return;
                    }                    
                }

                // Files here were classed as assembly manifests by the descriptor, so the
                // reference is built as a native assembly with its identity read from the
                // manifest.
                AssemblyReference assemblyRef = BuildAssemblyManifestReference(manifestFile, buildErrors);
                
                // Check to see if this is already referenced elsewhere in .manifest files
                bool alreadyReferenced = false;
                foreach (Manifest m in existingManifests)
                {
                    if (m.AssemblyReferences.Find(assemblyRef.AssemblyIdentity) != null)
                    {
                        alreadyReferenced = true;
                        break;
                    }
                }

                if (!alreadyReferenced)
                {
                    applicationManifest.AssemblyReferences.Add(assemblyRef);
                }
            }

            // Add in prereqs
            foreach (PrerequisiteAssembly prereq in _descriptor.Prerequisites)
            {
                // Prerequisites are referenced only by file name and flagged IsPrerequisite, so
                // they are not deployed with the application.
                AssemblyReference assemblyRef = new AssemblyReference(prereq.FileName);
                assemblyRef.IsPrerequisite = true;
                applicationManifest.AssemblyReferences.Add(assemblyRef);
            }

            // Each framework level adds the prerequisite references it builds on: "3.5" adds the
            // 2.0, 3.0 and 3.5 references. The 4.x values add only the 4.0 runtime reference; "4.0
            // Client" and "4.0" both set "4.0", and 4.5 to 4.8.1 copy the string unchanged. Any
            // other value, including null, adds nothing and leaves TargetFrameworkVersion unset
            // here.
            if (_descriptor.MinimumDotNetFramework == ("2.0"))
            {
                applicationManifest.AssemblyReferences.Add(GetDotNet2PrereqAssemblyRef());
                applicationManifest.TargetFrameworkVersion = "2.0";
            }
            else if (_descriptor.MinimumDotNetFramework == ("3.0"))
            {
                applicationManifest.AssemblyReferences.Add(GetDotNet2PrereqAssemblyRef());
                applicationManifest.AssemblyReferences.Add(GetDotNet3PrereqAssemblyRef());
                applicationManifest.TargetFrameworkVersion = "3.0";
            }
            else if (_descriptor.MinimumDotNetFramework == ("3.5"))
            {
                applicationManifest.AssemblyReferences.Add(GetDotNet2PrereqAssemblyRef());
                applicationManifest.AssemblyReferences.Add(GetDotNet3PrereqAssemblyRef());
                applicationManifest.AssemblyReferences.Add(GetDotNet35PrereqAssemblyRef());
                applicationManifest.TargetFrameworkVersion = "3.5";
            }
            else if (_descriptor.MinimumDotNetFramework == ("4.0 Client") || _descriptor.MinimumDotNetFramework == ("4.0"))
            {
                applicationManifest.AssemblyReferences.Add(GetDotNet4PrereqAssemblyRef());
                applicationManifest.TargetFrameworkVersion = "4.0";
            }
            else if (_descriptor.MinimumDotNetFramework == ("4.5") ||
                _descriptor.MinimumDotNetFramework == ("4.5.1") ||
                _descriptor.MinimumDotNetFramework == ("4.5.2") ||
                _descriptor.MinimumDotNetFramework == ("4.6") ||
                _descriptor.MinimumDotNetFramework == ("4.6.1") ||
                _descriptor.MinimumDotNetFramework == ("4.6.2") || 
                _descriptor.MinimumDotNetFramework == ("4.7") ||
                _descriptor.MinimumDotNetFramework == ("4.7.1") ||
                _descriptor.MinimumDotNetFramework == ("4.7.2") ||
                _descriptor.MinimumDotNetFramework == ("4.8") ||
                _descriptor.MinimumDotNetFramework == ("4.8.1"))
            {
                applicationManifest.AssemblyReferences.Add(GetDotNet4PrereqAssemblyRef());
                applicationManifest.TargetFrameworkVersion = _descriptor.MinimumDotNetFramework;
            }

            // Finish
            applicationManifest.ResolveFiles();
            // Runs after ResolveFiles so hashes and sizes are taken from the resolved files;
            // Validate then records any problems in the manifest's output messages for
            // ContainsErrors to find.
            applicationManifest.UpdateFileInfo();
            applicationManifest.Validate();

            if (!ContainsErrors(applicationManifest, buildErrors))
            {
                ManifestWriter.WriteManifest(applicationManifest, applicationManifestFilename);
            }

            // Sign .manifest application file
            if (!ContainsErrors(applicationManifest, buildErrors))
            {
                SignManifest(applicationManifestFilename, buildErrors);
            }
        }

        /// <summary>
        /// Reads every listed .manifest source file in order; a read failure throws out of Build,
        /// as no handler is set here.
        /// </summary>
        private List<Manifest> LoadManifests(List<BuildFileReference> fileRefs)
        {
            List<Manifest> manifests = new List<Manifest>();
            foreach (BuildFileReference fileRef in fileRefs)
            {
                manifests.Add(ManifestReader.ReadManifest(fileRef.SourceFile,false));
            }
            return manifests;
        }

        /// <summary>
        /// Returns the first reference in the earlier manifest that has the same target path and
        /// carries reg-free COM data, or null. The returned object is changed in place: its source
        /// path is switched to the new file and each COM class's threading model is rewritten
        /// through Capitalise.
        /// </summary>
        private FileReference GetExistingFileRef(ApplicationManifest existingManifest, FileReference fileReference)
        {
            if (existingManifest == null)
            {
                return null;
            }

            FileReference fileRef = null;
            foreach (FileReference existingRef in existingManifest.FileReferences)
            {
                if (existingRef.TargetPath == fileReference.TargetPath && existingRef.HasRegFreeComData())
                {
                    fileRef = existingRef;
                    fileRef.SourcePath = fileReference.SourcePath;
                    if (fileRef.ComClasses != null)
                    {
                        foreach (ComClass compClass in fileRef.ComClasses)
                        {
                            // Sets the private field by reflection to store the capitalised
                            // threading model. This depends on ComClass having a non-public
                            // instance field named "_threadingModel".
                            FieldInfo threadingField = typeof(ComClass).GetField("_threadingModel", BindingFlags.NonPublic | BindingFlags.Instance);
                            threadingField.SetValue(compClass, compClass.ThreadingModel.Capitalise());
                        }
                    }
                    break;
                }
            }
            return fileRef;
        }

        /// <summary>
        /// With UseDotDeploy the file on disk carries a ".deploy" suffix, e.g. "App.exe.manifest"
        /// is looked for as "App.exe.manifest.deploy". A file that fails to read is deleted and
        /// null is returned; a readable file that is not an application manifest also yields null
        /// through the "as" cast.
        /// </summary>
        private ApplicationManifest LoadExistingManifestFile(string manifestFilename)
        {
            string existingManifestFilename = manifestFilename;
            if (_descriptor.UseDotDeploy)
            {
                existingManifestFilename += ".deploy";
            }

            if (File.Exists(existingManifestFilename))
            {
                try
                {
                    return ManifestReader.ReadManifest("ApplicationManifest", existingManifestFilename, false) as ApplicationManifest;
                }
                catch
                {
                    File.Delete(existingManifestFilename);
                }
            }
            return null;
        }

        /// <summary>
        /// Each of these helpers returns a new prerequisite reference with a fixed identity, so
        /// adding one to a manifest never shares an object with another.
        /// </summary>
        private AssemblyReference GetDotNet2PrereqAssemblyRef()
        {
            AssemblyReference dotNet2 = new AssemblyReference() { AssemblyIdentity = new AssemblyIdentity("Microsoft.Windows.CommonLanguageRuntime", "2.0.50727.0"), IsPrerequisite = true };
            return dotNet2;
        }

        private AssemblyReference GetDotNet3PrereqAssemblyRef()
        {
            AssemblyReference windowsBase = new AssemblyReference() { AssemblyIdentity = new AssemblyIdentity("WindowsBase", "3.0.0.0", "31bf3856ad364e35", "neutral", "msil"), IsPrerequisite = true };
            return windowsBase;
        }

        private AssemblyReference GetDotNet35PrereqAssemblyRef()
        {
            AssemblyReference systemCore = new AssemblyReference() { AssemblyIdentity = new AssemblyIdentity("System.Core", "3.5.0.0", "b77a5c561934e089", "neutral", "msil"), IsPrerequisite = true };
            return systemCore;
        }

        private AssemblyReference GetDotNet4PrereqAssemblyRef()
        {
            AssemblyReference dotNet4 = new AssemblyReference() { AssemblyIdentity = new AssemblyIdentity("Microsoft.Windows.CommonLanguageRuntime", "4.0.30319.0"), IsPrerequisite = true };
            return dotNet4;
        }

        /// <summary>
        /// Wraps the path-based overload, marks the reference as a managed assembly and copies
        /// download group and data-file flags from the build entry.
        /// </summary>
        private AssemblyReference BuildAssemblyReference(BuildFileReference fileRef, ValidationErrorCollection buildErrors)
        {
            AssemblyReference assemblyRef = BuildAssemblyReference(fileRef.SourceFile, fileRef.TargetFile, buildErrors);
            // The identity is read from the source assembly here, before Build compares it with
            // the other .manifest files.
            assemblyRef.ReferenceType = AssemblyReferenceType.ManagedAssembly;
            // Known before the lookup in the .manifest files, which matches by identity.
            assemblyRef.AssemblyIdentity = AssemblyIdentity.FromManagedAssembly(fileRef.SourceFile);
            CopyReferenceInfo(fileRef, assemblyRef);
            return assemblyRef;
        }

        /// <summary>
        /// Same as the managed-assembly wrapper, but the reference is native and its identity comes
        /// from the manifest file.
        /// </summary>
        private AssemblyReference BuildAssemblyManifestReference(BuildFileReference fileRef, ValidationErrorCollection buildErrors)
        {
            AssemblyReference assemblyRef = BuildAssemblyManifestReference(fileRef.SourceFile, fileRef.TargetFile, buildErrors);
            assemblyRef.ReferenceType = AssemblyReferenceType.NativeAssembly;
            assemblyRef.AssemblyIdentity = AssemblyIdentity.FromManifest(fileRef.SourceFile);
            CopyReferenceInfo(fileRef, assemblyRef);
            return assemblyRef;
        }

        private FileReference BuildFileReference(BuildFileReference fileRef, ValidationErrorCollection buildErrors)
        {
            FileReference fileReference = BuildFileReference(fileRef.SourceFile, fileRef.TargetFile, buildErrors);
            CopyReferenceInfo(fileRef, fileReference);
            return fileReference;
        }

        /// <summary>
        /// The buildErrors argument is not used; a target outside BuildDirectory throws
        /// InvalidOperationException from GetRelativeTargetFileName instead of adding an error.
        /// </summary>
        private AssemblyReference BuildAssemblyReference(string sourceFile, string targetFile, ValidationErrorCollection buildErrors)
        {
            AssemblyReference assemblyRef = new AssemblyReference(sourceFile);

            assemblyRef.TargetPath = GetRelativeTargetFileName(targetFile);
            return assemblyRef;
        }

        private AssemblyReference BuildAssemblyManifestReference(string sourceFile, string targetFile, ValidationErrorCollection buildErrors)
        {
            AssemblyReference assemblyRef = new AssemblyReference(sourceFile);

            assemblyRef.TargetPath = GetRelativeTargetFileName(targetFile);
            
            return assemblyRef;
        }

        private FileReference BuildFileReference(string sourceFile, string targetFile, ValidationErrorCollection buildErrors)
        {
            FileReference fileRef = new FileReference(sourceFile);

            fileRef.TargetPath = GetRelativeTargetFileName(targetFile);
            return fileRef;
        }

        /// <summary>
        /// A non-empty download group makes the reference optional in that group; an empty one
        /// leaves it required. The data-file flag is applied only to file references.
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
                ((FileReference)to).IsDataFile = (from.FileType == FileType.Data);
            }
        }

        /// <summary>
        /// Throws unless the path starts with BuildDirectory, compared case-sensitively. Example:
        /// BuildDirectory "C:\build\" trims to "C:\build" (8 characters), so "C:\build\bin\a.dll"
        /// becomes "bin\a.dll" from index 9; the same result comes whether or not the directory
        /// ends in a backslash.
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
            // Examine assembly, if it is one
            AssemblyIdentity assemblyId = AssemblyIdentity.FromManagedAssembly(file);
            
            if (assemblyId != null)
            {
                // It is an assembly
                AssemblyReference assemblyRef = new AssemblyReference(file);

                // Add assembly reference
                manifest.AssemblyReferences.Add(file);
            }

            return null;
        }
    }
}
