/*
 * Pairs a FileAssociation with the source and target paths of its icon. The association is given
 * at construction but can be replaced later, and both icon paths start null.
 */
using ZaldaRo.Configuration;

namespace ZaldaRo.ManifestBuilder
{
  public class FileAssociationDescriptor
  {

    private FileAssociation _fileAssociation;
    private string _iconFileSource;
    private string _iconFileTarget;

    public FileAssociationDescriptor(FileAssociation fileAssociation)
    {
      _fileAssociation = fileAssociation;
    }

    public FileAssociation FileAssociation
    {
      get { return _fileAssociation; }
      set { _fileAssociation = value; }
    }

    public string IconFileSource
    {
      get { return _iconFileSource; }
      set { _iconFileSource = value; }
    }

    public string IconFileTarget
    {
      get { return _iconFileTarget; }
      set { _iconFileTarget = value; }
    }

  }
}
