/*
 * Carries one file for the build as plain read-write values: a source path, a target path, a
 * download group and a file type. The three strings start empty rather than null.
 */
using ZaldaRo.Libraries.Core;

namespace ZaldaRo.Configuration
{
  public class BuildFileReference
  {
    private string _sourceFile = "";
    private string _targetFile = "";
    private string _downloadGroup = "";
    private FileType _fileType;

    public string SourceFile
    {
      get { return this._sourceFile; }
      set { this._sourceFile = value; }
    }

    public string TargetFile
    {
      get { return this._targetFile; }
      set { this._targetFile = value; }
    }

    public string DownloadGroup
    {
      get { return this._downloadGroup; }
      set { this._downloadGroup = value; }
    }

    public FileType FileType
    {
      get { return this._fileType; }
      set { this._fileType = value; }
    }
  }
}
