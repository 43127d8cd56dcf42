/*
 * Holds the inputs for the application manifest and sorts each build file into one of three lists
 * the builder reads: managed assemblies, assembly manifests, and all other files.
 * AddBuildFileReference does the sorting by probing the file; the Get methods hand out copies, so
 * a caller that changes a returned list does not change the descriptor. FileAssociationDescriptor
 * pairs a configured file association with the icon file that the builder adds to the manifest.
 */
using System.Collections.Generic;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;

namespace ZaldaRo.ManifestBuilder
{
    public class ApplicationManifestDescriptor : ManifestDescriptor
    {
        /// <summary>
        /// Filled only through AddBuildFileReference; each file lands in exactly one of these three
        /// lists.
        /// </summary>
        private List<BuildFileReference> _assemblyFiles = new List<BuildFileReference>();
        private List<BuildFileReference> _manifestFiles = new List<BuildFileReference>();
        private List<BuildFileReference> _standardFiles = new List<BuildFileReference>();
        public bool		InstallToMachine	    { get; set; }        
        public string		ConfigFileSource	    { get; set; }
        public string		IconFileSource		    { get; set; }
        public string		ExeFileSource		    { get; set; }
        public string		ConfigFileTarget        { get; set; }
        public string		IconFileTarget		    { get; set; }
        public string		ExeFileTarget		    { get; set; }
        public string		MinimumOSVersion        { get; set; }
        public string		MinimumOSVersionUrl     { get; set; }
        public string       MinimumDotNetFramework  { get; set; }
        public bool		RetainRegFreeComInfo    { get; set; }
        public bool		UseAppNameAsManifestId  { get; set; }
        /// <summary>
        /// Prerequisites and FileAssociations have no initial value, so they stay null until set;
        /// the builder enumerates Prerequisites on every build.
        /// </summary>
        public IList<Configuration.PrerequisiteAssembly> Prerequisites { get; set; }
        public IList<FileAssociationDescriptor> FileAssociations { get; set; }
        public TrustInfo	TrustInfo               { get; set; }

        /// <summary>
        /// Tries a managed assembly first, then an assembly manifest; a probe that returns null or
        /// throws falls through to the next. Files marked NotAssembly, or matching neither probe,
        /// go to the standard list. Adding the same entry twice lists it twice.
        /// </summary>
        public void AddBuildFileReference(BuildFileReference fileRef)
        {            
            // Most DLLs are assemblies, so check that first so we can validate and calculate version info
            if (!fileRef.NotAssembly)
            {
                try
                {
                    if (AssemblyIdentity.FromManagedAssembly(fileRef.SourceFile) != null)
                    {
                        _assemblyFiles.Add(fileRef);
                        return;
                    }                
                }
                catch
                {
                }

                // Check for Assembly Manifests - MS chose to format these with the same extension as regular manifests
                // which makes this less efficient than it could be
                try
                {
                    if (AssemblyIdentity.FromManifest(fileRef.SourceFile) != null)
                    {
                        _manifestFiles.Add(fileRef);
                        return;
                    }
                }
                catch
                {
                }                
            }

            // Add it to the misc files list
            _standardFiles.Add(fileRef);
        }

        public List<BuildFileReference> GetAssemblyFiles()
        {
            // Returns a new list each call, so the builder can enumerate it while the descriptor
            // is untouched.
            return new List<BuildFileReference>(_assemblyFiles);
        }

        public List<BuildFileReference> GetManifestFiles()
        {
            return new List<BuildFileReference>(_manifestFiles);
        }

        public List<BuildFileReference> GetStandardFiles()
        {
            return new List<BuildFileReference>(_standardFiles);
        }
    }

    /// <summary>
    /// The icon source and target are set separately from the constructor and are used by the
    /// builder to add the icon as a file reference.
    /// </summary>
    public class FileAssociationDescriptor
    {
        public FileAssociationDescriptor(Configuration.FileAssociation fileAssociation)
        {
            FileAssociation = fileAssociation;
        }

        public Configuration.FileAssociation FileAssociation { get; set; }
        public string IconFileSource { get; set; }
        public string IconFileTarget { get; set; }
    }
}
