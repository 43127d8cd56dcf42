/*
 * Turns an ApplicationManifestDescriptor into a signed application manifest written under the
 * build directory. Build first runs Validate, then fills an ApplicationManifest in a fixed order:
 * identity and entry point, config and icon files, file associations, managed assemblies, plain
 * files, native assemblies from .manifest files, and prerequisites. An entry is left out when one
 * of the descriptor's .manifest files already lists it. When RetainRegFreeComInfo is set, the
 * reg-free COM data of the previously written manifest is carried over to matching files.
 * GetRelativeTargetFileName makes every target path relative to the build directory and throws for
 * a path outside it, while other problems are added to the caller's ValidationErrorCollection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrisaLin.Core;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;
using System.IO;
using System.Reflection;
using ZaldaRo.Libraries.Core;
using ZaldaRo.Configuration;

namespace ZaldaRo.ManifestBuilder
{
    /// <summary>
    /// Each Build call produces one manifest, at ManifestFilename under BuildDirectory, from the
    /// descriptor given at construction.
    /// </summary>
    public class ApplicationManifestBuilder : ManifestBuilder
    {
        /// <summary>
        /// This is the same object the base constructor receives, kept as
        /// ApplicationManifestDescriptor so Build can read its application-specific settings.
        /// </summary>
        private ApplicationManifestDescriptor _descriptor;

        public ApplicationManifestBuilder(ApplicationManifestDescriptor descriptor): base(descriptor)
        {
            _descriptor = descriptor;
        }
        
        /// <summary>
        /// Returns true only when this call added no errors, because it compares the count before
        /// and after, so errors already in the collection do not make it fail. Example: the
        /// collection holds 2 errors and ManifestFilename fails CheckString, so the count becomes
        /// 3, 3 is not 2, and it returns false.
        /// </summary>
        public bool Validate(ValidationErrorCollection buildErrors)
        {
            int numErrorsBefore = buildErrors.Count;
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
            return (buildErrors.Count == numErrorsBefore); 
        }
        /// <summary>
        /// This function builds the application manifest
        /// </summary>
        public void Build(ValidationErrorCollection buildErrors)
        {
            // When a required setting is missing, nothing is written or deleted, and the errors
            // added by Validate are the only result.
            if (!Validate(buildErrors))
                return;

            //path of the application manifest file
            string manifestPath = Path.Combine(_descriptor.BuildDirectory, _descriptor.ManifestFilename);

            //Create the application manifest object
            ApplicationManifest manifest =  new ApplicationManifest();
            
            //indicate that this is a manifest for deployment
            manifest.IsClickOnceManifest = true;

            manifest.ReadOnly = false;
            // This path is also handed to ManifestWriter and SignManifest, and
            // LoadExistingManifestFile reads the previous manifest from it, with .deploy appended
            // when UseDotDeploy is set.
            manifest.SourcePath = manifestPath;
            manifest.Description = _descriptor.Description;
            manifest.TrustInfo = _descriptor.TrustInfo;
            manifest.SuiteName = _descriptor.SuiteName;

            //set min OS version
            if (!String.IsNullOrEmpty(_descriptor.MinimumOSVersion))
            {
                // The OS version and its support URL are set together, and only when a minimum OS
                // version is given, so a support URL without a version is ignored.
                manifest.OSVersion = _descriptor.MinimumOSVersion;
                manifest.OSSupportUrl = _descriptor.MinimumOSVersionUrl;
            }

            //hard coded target framework version
            manifest.TargetFrameworkVersion = "4.0";

            //set the assembly identity            
            manifest.AssemblyIdentity = new AssemblyIdentity(Path.GetFileName(_descriptor.ExeFileTarget),
                                                             _descriptor.ProductVersion,
                                                             "",//empty Key because any identity change will break entire deployment foreach push 
                                                             _descriptor.Culture,
                                                             _descriptor.ProcessorArchitecture);
            
            //add the .exe file reference for managed .exe files            
            AssemblyReference asmRef;
            // The entry point is added both as an assembly reference and as EntryPoint. It is
            // built directly from paths, so it gets no reference type or download group, and
            // ExeFileTarget must lie under BuildDirectory or GetRelativeTargetFileName throws.
            if (!String.IsNullOrEmpty(_descriptor.ExeFileSource))
            {
                asmRef = BuildAssemblyReference(_descriptor.ExeFileSource, _descriptor.ExeFileTarget, buildErrors);
                manifest.AssemblyReferences.Add(asmRef);
                manifest.EntryPoint = asmRef;
            }

            //handle the config file
            FileReference fileRef;
            if (!String.IsNullOrEmpty(_descriptor.ConfigFileSource))
            {
                // ConfigFile, and IconFile below, take the relative TargetPath of the reference
                // just added, so the manifest names each file as it sits in the deployed folder.
                fileRef = BuildFileReference(_descriptor.ConfigFileSource, _descriptor.ConfigFileTarget, buildErrors);
                manifest.FileReferences.Add(fileRef);
                manifest.ConfigFile = fileRef.TargetPath;
            }

            //handle the icon file
            if (!String.IsNullOrEmpty(_descriptor.IconFileSource))
            {
                fileRef = BuildFileReference(_descriptor.IconFileSource, _descriptor.IconFileTarget, buildErrors);
                manifest.FileReferences.Add(fileRef);
                manifest.IconFile = fileRef.TargetPath;
            }

            //handle file associations.
            FileReference fileIconRef;
            FileAssociation assoc;
            // File associations and their icons are written only for a machine install; otherwise
            // FileAssociations is not read at all.
            if (_descriptor.InstallToMachine)
            {
                foreach (FileAssociationDescriptor fileAssoc in _descriptor.FileAssociations)
                {
                    // Each association adds its own icon file reference, even when another
                    // association names the same icon.
                    fileIconRef = BuildFileReference(fileAssoc.IconFileSource, fileAssoc.IconFileTarget, buildErrors);
                    manifest.FileReferences.Add(fileIconRef);

                    assoc = new FileAssociation();
                    assoc.DefaultIcon = fileIconRef.TargetPath;
                    assoc.Description = fileAssoc.FileAssociation.Description;
                    assoc.ProgId = fileAssoc.FileAssociation.ProgId;
                    assoc.Extension = fileAssoc.FileAssociation.FileExtension;
                    // Extensions are normalised to start with a dot: "txt" becomes ".txt" and
                    // ".txt" is kept. A null FileExtension throws here.
                    if (!assoc.Extension.StartsWith("."))
                    {
                        assoc.Extension = "." + assoc.Extension;
                    }
                    manifest.FileAssociations.Add(assoc);
                }
            }

            //handle regular asm files
            AssemblyReference asmReference;
            bool asmExists;
            {
                //load old manifest
                ApplicationManifest existingManifest = null;
                // The previous manifest is read only to reuse its reg-free COM entries. With
                // RetainRegFreeComInfo off, existingManifest stays null, GetExistingFileRef
                // returns null for every file and no .manifest file is deleted.
                if (_descriptor.RetainRegFreeComInfo)
                {
                    existingManifest = LoadExistingManifestFile(manifestPath);
                }

                //load all .manifest of depencies that are an embedded manifest
                var embeddedManifests = LoadManifests(_descriptor.GetManifestFiles());
                // The previous application manifest among them is deleted below, so what it lists
                // is not left out.
                embeddedManifests.RemoveAll(m => existingManifest != null && m.SourcePath == existingManifest.SourcePath);

                //file assemblies
                foreach (BuildFileReference fileReference in _descriptor.GetAssemblyFiles())
                {
                    // A managed assembly is skipped when any embedded manifest already lists an
                    // assembly with the same identity, so it is not described twice.
                    asmReference = BuildAssemblyReference(fileReference, buildErrors);
                    //check if part of one of the embedded manifests
                    asmExists = false;
                    foreach (Manifest mfst in embeddedManifests)
                    {
                        if (mfst.AssemblyReferences.Find(asmReference.AssemblyIdentity) != null)
                        {
                            asmExists = true;
                            break;
                        }
                    }
                    if (!asmExists)
                    {
                        manifest.AssemblyReferences.Add(asmReference);
                    }
                }

                //loop thru standard files
                FileReference reParentedFile;
                FileReference existingReference;
                bool fileExists;
                // Plain files follow the same skip rule as assemblies, but they are matched by
                // relative target path rather than by identity.
                foreach (BuildFileReference standardFile in _descriptor.GetStandardFiles())
                {
                    //get the file ref based on the file reference
                    reParentedFile = BuildFileReference(standardFile, buildErrors);

                    //retain the existing com/clickonce info if being retained    
                    existingReference = GetExistingFileRef(existingManifest, reParentedFile);
                    // When the previous manifest has an entry with reg-free COM data for the same
                    // target path, that entry replaces the new one. It keeps its COM data, and its
                    // source path now points at the current file.
                    if (existingReference != null)
                    {
                        reParentedFile = existingReference;
                    }

                    //check if part of one of the embedded manifests
                    fileExists = false;
                    foreach (Manifest mfst in embeddedManifests)
                    {
                        if (mfst.FileReferences.FindTargetPath(reParentedFile.TargetPath) != null)
                        {
                            fileExists = true;
                            break;
                        }
                    }
                    if (!fileExists)
                    {
                        manifest.FileReferences.Add(reParentedFile);
                    }
                }

                //asmv2 manifests - manually add the assembly references
                foreach (BuildFileReference manifestFileRef in _descriptor.GetManifestFiles())
                {
                    // The .manifest file that is the previous application manifest is never turned
                    // into a reference; it is deleted here, and it was already dropped from
                    // embeddedManifests.
                    if ((existingManifest != null) &&
                        (manifestFileRef.SourceFile == existingManifest.SourcePath))
                    {
                        try
                        {
                            File.Delete(manifestFileRef.SourceFile);                            
                        }
                        catch (Exception ex)
                        {
                            buildErrors.Add(new ValidationError(String.Format("Cannot delete existing .exe.manifest file {0}. {1}",
                                                                              manifestFileRef.SourceFile,
                                                                              ex.Message)));
                            // A failed delete ends Build before anything is written or signed, and
                            // the error text carries the exception message.
                            return;
                        }
                        continue;
                    }

                    // The remaining .manifest files become native assembly references whose
                    // identity comes from the manifest itself. Each is skipped when an embedded
                    // manifest already lists that identity.
                    asmReference = BuildAssemblyManifestReference(manifestFileRef, buildErrors);
                    //check if part of one of the embedded manifests
                    asmExists = false;
                    foreach (Manifest mfst in embeddedManifests)
                    {
                        if (mfst.AssemblyReferences.Find(asmReference.AssemblyIdentity) != null)
                        {
                            asmExists = true;
                            break;
                        }
                    }
                    if (!asmExists)
                    {
                        manifest.AssemblyReferences.Add(asmReference);
                    }
                }

                //add any prerequisite assemblies
                foreach (PrerequisiteAssembly preReq in _descriptor.Prerequisites)
                {
                    // Prerequisites are added by file name only and flagged IsPrerequisite,
                    // without the embedded-manifest check.
                    asmReference = new AssemblyReference(preReq.FileName);
                    asmReference.IsPrerequisite = true;
                    manifest.AssemblyReferences.Add(asmReference);
                }

                //add .net specific prereqs
                if (_descriptor.MinimumDotNetFramework == "2.0")
                {
                    // Framework prerequisites are chosen by exact string match. "2.0" adds one
                    // reference, "3.0" adds two and "3.5" adds three, each version including the
                    // lower ones. "4.0" adds only its own reference, and any other value, such as
                    // "4.5" or an empty string, adds none.
                    manifest.AssemblyReferences.Add(GetDotNet2PrereqAssemblyRef());
                }
                else if (_descriptor.MinimumDotNetFramework == "3.0")
                {
                    manifest.AssemblyReferences.Add(GetDotNet2PrereqAssemblyRef());
                    manifest.AssemblyReferences.Add(GetDotNet3PrereqAssemblyRef());
                }
                else if (_descriptor.MinimumDotNetFramework == "3.5")
                {
                    manifest.AssemblyReferences.Add(GetDotNet2PrereqAssemblyRef());
                    manifest.AssemblyReferences.Add(GetDotNet3PrereqAssemblyRef());
                    manifest.AssemblyReferences.Add(GetDotNet35PrereqAssemblyRef());
                }
                else if (_descriptor.MinimumDotNetFramework == "4.0")
                {
                    manifest.AssemblyReferences.Add(GetDotNet4PrereqAssemblyRef());
                }

                //resolve any file info that wasn't updated yet
                manifest.ResolveFiles();
                //make sure the file sizes are updated
                manifest.UpdateFileInfo();

                //validate it
                manifest.Validate();
                // Files are resolved and their info updated before validation, so the checked
                // manifest reflects the files on disk. Build returns here when ContainsErrors
                // reports errors.
                if (ContainsErrors(manifest, buildErrors))
                    return;

                //Write out the file
                ManifestWriter.WriteManifest(manifest, manifestPath);
                // The errors are checked again after writing, and SignManifest runs only when
                // neither check reports errors.
                if(ContainsErrors(manifest, buildErrors))
                    return;

                //sign the manifest
                SignManifest(manifestPath, buildErrors);
            }
        }

        /// <summary>
        /// Reads every given file with ManifestReader in list order. Unlike
        /// LoadExistingManifestFile, it catches no exception.
        /// </summary>
        private List<Manifest> LoadManifests(List<ZaldaRo.Configuration.BuildFileReference> fileRefs)
        {
            List<Manifest> manifests = new List<Manifest>();
            foreach (BuildFileReference fileRef  in fileRefs)
            {
                // Read before Build's loop may delete the old application manifest; Build leaves
                // that one out of the duplicate checks.
                manifests.Add(ManifestReader.ReadManifest(fileRef.SourceFile, false));
            }
            return manifests;
        }

        /// <summary>
        /// Returns the first entry in the previous manifest that has the same relative target path
        /// and carries reg-free COM data. It returns null when there is no previous manifest or no
        /// such entry. The entry is changed in place, taking the current file's source path, before
        /// it is returned.
        /// </summary>
        private FileReference GetExistingFileRef(ApplicationManifest existingManifest, FileReference fileReference)
        {
            if (existingManifest == null)
                return null;

            //match the existing reference
            foreach (FileReference existingRef in existingManifest.FileReferences)
            {
                // The == comparison is ordinal and case-sensitive, so "Bin\a.dll" and "bin\a.dll"
                // do not match.
                if ((existingRef.TargetPath == fileReference.TargetPath) &&
                    (existingRef.HasRegFreeComData()))
                {
                    existingRef.SourcePath = fileReference.SourcePath;

                    //the case seems to matter for this
                    if (existingRef.ComClasses != null)
                    {
                        foreach (ComClass clss in existingRef.ComClasses)
                        {
                            // The threading model is passed through Capitalise and written into
                            // the non-public field threadingModel by reflection. If that field is
                            // not found, GetField returns null and SetValue throws.
                            FieldInfo fld = typeof(ComClass).GetField("threadingModel",
                                                                      BindingFlags.NonPublic | BindingFlags.Instance);
                            fld.SetValue(clss, clss.ThreadingModel.Capitalise());
                        }
                    }
                    return existingRef;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Returns the previous application manifest at the given path, or at that path plus
        /// ".deploy" when UseDotDeploy is set. It returns null when the file is absent, when
        /// reading fails, or when the file read is not an ApplicationManifest. A file that fails to
        /// read is deleted.
        /// </summary>
        private ApplicationManifest LoadExistingManifestFile(string manifestFilename)
        {
            string fileName = manifestFilename;
            if (_descriptor.UseDotDeploy)
                fileName += ".deploy";

            if (File.Exists(fileName))
            {                
                try
                {
                    return ManifestReader.ReadManifest("ApplicationManifest", fileName, false) as ApplicationManifest;
                }
                catch
                {
                    File.Delete(fileName);
                }
            }
            return null;
        }

        /// <summary>
        /// Each of these helpers returns a new prerequisite reference with a fixed identity on
        /// every call, so no reference object is shared between manifests.
        /// </summary>
        private AssemblyReference GetDotNet2PrereqAssemblyRef()
        {
            AssemblyReference dotNet2PreReq = new AssemblyReference();
            dotNet2PreReq.AssemblyIdentity = new AssemblyIdentity("Microsoft.Windows.CommonLanguageRuntime", "2.0.50727.0");
            dotNet2PreReq.IsPrerequisite = true;            
            return dotNet2PreReq;
        }
        
        private AssemblyReference GetDotNet3PrereqAssemblyRef()
        {
            AssemblyReference dotNet3PreReq = new AssemblyReference();
            // Unlike the runtime references, this identity and the 3.5 one also name a public key
            // token, a culture and a processor architecture.
            dotNet3PreReq.AssemblyIdentity = new AssemblyIdentity("WindowsBase", "3.0.0.0", "31bf3856ad364e35", "neutral", "msil");
            dotNet3PreReq.IsPrerequisite = true;
            return dotNet3PreReq;
        }

        private AssemblyReference GetDotNet35PrereqAssemblyRef()
        {
            AssemblyReference dotNet35PreReq = new AssemblyReference();
            dotNet35PreReq.AssemblyIdentity = new AssemblyIdentity("System.Core", "3.5.0.0", "b77a5c561934e089", "neutral", "msil");
            dotNet35PreReq.IsPrerequisite = true;
            return dotNet35PreReq;
        }

        private AssemblyReference GetDotNet4PrereqAssemblyRef()
        {
            AssemblyReference dotNet4PreReq = new AssemblyReference();
            dotNet4PreReq.AssemblyIdentity = new AssemblyIdentity("Microsoft.Windows.CommonLanguageRuntime", "4.0.30319.0");
            dotNet4PreReq.IsPrerequisite = true;
            return dotNet4PreReq;
        }
        
        /// <summary>
        /// Builds the reference from the source and target paths, then marks it as managed. It also
        /// applies the download group and file type of the build entry.
        /// </summary>
        private AssemblyReference BuildAssemblyReference(BuildFileReference fileRef, ValidationErrorCollection buildErrors)
        {
            AssemblyReference manifestRef = BuildAssemblyReference(fileRef.SourceFile, fileRef.TargetFile, buildErrors);
            manifestRef.ReferenceType = AssemblyReferenceType.ManagedAssembly;
            // Known before the lookup in the .manifest files, which matches by identity.
            manifestRef.AssemblyIdentity = AssemblyIdentity.FromManagedAssembly(fileRef.SourceFile);
            CopyReferenceInfo(fileRef, manifestRef);
            return manifestRef;
        }

        /// <summary>
        /// Works like the managed variant, except the reference is native and its identity is read
        /// from the .manifest file.
        /// </summary>
        private AssemblyReference BuildAssemblyManifestReference(BuildFileReference fileRef, ValidationErrorCollection buildErrors)
        {
            AssemblyReference manifestRef = BuildAssemblyManifestReference(fileRef.SourceFile, fileRef.TargetFile, buildErrors);
            manifestRef.ReferenceType = AssemblyReferenceType.NativeAssembly;
            manifestRef.AssemblyIdentity = AssemblyIdentity.FromManifest(fileRef.SourceFile);
            CopyReferenceInfo(fileRef, manifestRef);
            return manifestRef;
        }

        private FileReference BuildFileReference(BuildFileReference fileRef, ValidationErrorCollection buildErrors)
        {
            // Plain files get no identity, and CopyReferenceInfo also sets IsDataFile on them.
            FileReference manifestRef = BuildFileReference(fileRef.SourceFile, fileRef.TargetFile, buildErrors);
            CopyReferenceInfo(fileRef, manifestRef);
            return manifestRef;
        }

        /// <summary>
        /// These path-only builders set just the source path and the relative target path. Callers
        /// add type and identity where they need them, and the entry point gets neither.
        /// </summary>
        private AssemblyReference BuildAssemblyReference(string sourceFile, string targetFile, ValidationErrorCollection buildErrors)
        {
            AssemblyReference manifestRef = new AssemblyReference(sourceFile);
            manifestRef.TargetPath = GetRelativeTargetFileName(targetFile);
            return manifestRef;
        }

        private AssemblyReference BuildAssemblyManifestReference(string sourceFile, string targetFile, ValidationErrorCollection buildErrors)
        {
            AssemblyReference manifestRef = new AssemblyReference(sourceFile);
            manifestRef.TargetPath = GetRelativeTargetFileName(targetFile);
            return manifestRef;
        }

        private FileReference BuildFileReference(string sourceFile, string targetFile, ValidationErrorCollection buildErrors)
        {
            FileReference manifestRef = new FileReference(sourceFile);
            manifestRef.TargetPath = GetRelativeTargetFileName(targetFile);
            return manifestRef;
        }

        /// <summary>
        /// A non-empty download group makes the reference optional and puts it in that group, while
        /// references with no group stay required. IsDataFile is set only on file references, and
        /// it is true exactly for FileType.Data.
        /// </summary>
        private void CopyReferenceInfo(BuildFileReference from, BaseReference to)
        {
            if (!String.IsNullOrEmpty(from.DownloadGroup))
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
        /// Strips BuildDirectory and one separator from the front of the path. Example: with
        /// BuildDirectory "C:\build\" and "C:\build\bin\a.dll", trimming gives "C:\build" of length
        /// 8, plus 1 is 9, and the result is "bin\a.dll". BuildDirectory without the trailing
        /// backslash gives the same result. The StartsWith check is case-sensitive, so a
        /// differently cased folder throws, and so does a null path.
        /// </summary>
        private string GetRelativeTargetFileName(string sourceFileName)
        {
            if (!sourceFileName.StartsWith(_descriptor.BuildDirectory))
            {
                throw new InvalidOperationException("Source file not under build directory");
            }

            return sourceFileName.Substring(_descriptor.BuildDirectory.TrimEnd('\\').Length + 1);
        }
    }
}
