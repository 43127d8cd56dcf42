/*
 * Gathers the settings for an application manifest on top of the shared ManifestDescriptor fields.
 * Each file reference given to AddBuildFileReference is probed on disk and sorted into one of
 * three lists: managed assemblies, manifests, and all other files. The Get methods hand out copies
 * of those lists, so callers cannot change the sorting. The remaining members are plain properties
 * for executable, icon and config paths, minimum OS and framework values, prerequisites, file
 * associations and trust settings.
 */
using System.Collections.Generic;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;
using ZaldaRo.Configuration;

namespace ZaldaRo.ManifestBuilder
{
  public class ApplicationManifestDescriptor : ManifestDescriptor
  {

    private bool _installToMachine;
    private string _configFileSource;
    private string _iconFileSource;
    private string _exeFileSource;
    private string _configFileTarget;
    private string _iconFileTarget;
    private string _exeFileTarget;
    private string _minimumOSVersion = "";
    private string _minimumOSVersionUrl = "";
    private string _minimumDotNetFramework = "";
    private bool _retainRegFreeComInfo;
    private IList<PrerequisiteAssembly> _prerequisites;
    private IList<FileAssociationDescriptor> _fileAssociations;
    private TrustInfo _trustInfo;

    /// <summary>
    /// The three lists never overlap, because AddBuildFileReference puts each call's reference into
    /// exactly one of them.
    /// </summary>
    private List<BuildFileReference> _assemblyFiles = new List<BuildFileReference>();
    private List<BuildFileReference> _manifestFiles = new List<BuildFileReference>();
    private List<BuildFileReference> _standardFiles = new List<BuildFileReference>();

    /// <summary>
    /// Probes SourceFile first as a managed assembly and then as a manifest, stopping at the first
    /// non-null identity. Any exception from a probe is swallowed and counts as a miss. A file that
    /// passes both probes is therefore filed as an assembly, and a missing or unreadable file lands
    /// in the standard list. Duplicates are not detected, so adding the same reference twice stores
    /// it twice.
    /// </summary>
    public void AddBuildFileReference(BuildFileReference fileRef)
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

      _standardFiles.Add(fileRef);
    }

    /// <summary>
    /// Each call returns a new list, so adding to or removing from it leaves the descriptor
    /// unchanged. The BuildFileReference objects inside are shared, not copied.
    /// </summary>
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

    public bool InstallToMachine
    {
      get { return _installToMachine; }
      set { _installToMachine = value; }
    }

    public string ConfigFileSource
    {
      get { return _configFileSource; }
      set { _configFileSource = value; }
    }

    public string IconFileSource
    {
      get { return _iconFileSource; }
      set { _iconFileSource = value; }
    }

    public string ExeFileSource
    {
      get { return _exeFileSource; }
      set { _exeFileSource = value; }
    }

    public string ConfigFileTarget
    {
      get { return _configFileTarget; }
      set { _configFileTarget = value; }
    }

    public string IconFileTarget
    {
      get { return _iconFileTarget; }
      set { _iconFileTarget = value; }
    }

    public string ExeFileTarget
    {
      get { return _exeFileTarget; }
      set { _exeFileTarget = value; }
    }

    public string MinimumOSVersion
    {
      get { return _minimumOSVersion; }
      set { _minimumOSVersion = value; }
    }

    public string MinimumOSVersionUrl
    {
      get { return _minimumOSVersionUrl; }
      set { _minimumOSVersionUrl = value; }
    }

    public string MinimumDotNetFramework
    {
      get { return _minimumDotNetFramework; }
      set { _minimumDotNetFramework = value; }
    }

    public bool RetainRegFreeComInfo
    {
      get { return _retainRegFreeComInfo; }
      set { _retainRegFreeComInfo = value; }
    }

    /// <summary>
    /// Prerequisites, FileAssociations and TrustInfo start null and stay null until assigned,
    /// unlike the minimum-version strings, which start empty.
    /// </summary>
    public IList<PrerequisiteAssembly> Prerequisites
    {
      get { return _prerequisites; }
      set { _prerequisites = value; }
    }

    public IList<FileAssociationDescriptor> FileAssociations
    {
      get { return _fileAssociations; }
      set { _fileAssociations = value; }
    }

    public TrustInfo TrustInfo
    {
      get { return _trustInfo; }
      set { _trustInfo = value; }
    }

  }
}
