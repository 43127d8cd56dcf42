/*
 * Holds the settings for one application manifest. Files added through AddBuildFileReference are
 * sorted into three lists: managed assemblies, native .manifest files and everything else. Build
 * reads these lists through the Get methods. Each Get method returns a new list, so a caller that
 * adds to or removes from the result does not change the descriptor.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;
using ZaldaRo.Configuration;

namespace CM.Libraries.ManifestBuilder
{
    public class ApplicationManifestDescriptor : ManifestDescriptor
    {
        /// <summary>
        /// Every added file ends up in exactly one of these lists per call. Adding the same
        /// reference twice lists it twice.
        /// </summary>
        private List<BuildFileReference> _assemblyFiles = new List<BuildFileReference>();
        private List<BuildFileReference> _manifestFiles = new List<BuildFileReference>();
        private List<BuildFileReference> _standardFiles = new List<BuildFileReference>();

        public bool InstallToMachine
        {
            get;
            set;
        }

        public string ConfigFileSource
        {
            get;
            set;
        }

        public string IconFileSource
        {
            get;
            set;
        }

        public string ExeFileSource
        {
            get;
            set;
        }

        public string ConfigFileTarget
        {
            get;
            set;
        }

        public string IconFileTarget
        {
            get;
            set;
        }

        public string ExeFileTarget
        {
            get;
            set;
        }

        public string MinimumOSVersion
        {
            get;
            set;
        }

        public string MinimumOSVersionUrl
        {
            get;
            set;
        }

        /// <summary>
        /// Build compares this with exact strings such as "3.5" or "4.0 Client", so any other
        /// spelling adds no framework reference.
        /// </summary>
        public string MinimumDotNetFramework
        {
            get;
            set;
        }

        /// <summary>
        /// When set, Build reads the previously written manifest to carry reg-free COM data
        /// forward, and deletes that file if it is listed among the .manifest files.
        /// </summary>
        public bool RetainRegFreeComInfo
        {
            get;
            set;
        }

        public bool UseAppNameAsManifestId
        {
            get;
            set;
        }

        /// <summary>
        /// Not initialised here. Build enumerates Prerequisites on every run, and FileAssociations
        /// when InstallToMachine is set, so both must be assigned first.
        /// </summary>
        public IList<PrerequisiteAssembly> Prerequisites
        {
            get;
            set;
        }

        public IList<FileAssociationDescriptor> FileAssociations
        {
            get;
            set;
        }

        public TrustInfo TrustInfo 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// The order of the probes decides the list. A file with a managed identity is an assembly.
        /// Failing that, a file with a manifest identity is a .manifest file. Anything else, or
        /// anything flagged NotAssembly, is a standard file. Exceptions from either probe are
        /// swallowed, so an unreadable file falls through to the standard list.
        /// </summary>
        public void AddBuildFileReference(BuildFileReference fileRef)
        {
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

            _standardFiles.Add(fileRef);
        }

        public List<BuildFileReference> GetAssemblyFiles()
        {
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
}
