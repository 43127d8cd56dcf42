/*
 * Holds one resolved file as plain read-write values: a rule name, a file path, a download group,
 * an install directory and a file type. Every string starts as an empty string rather than null,
 * so it can be read before it is assigned.
 */
using ZaldaRo.Libraries.Core;

namespace ZaldaRo.Configuration
{
  public class ResolvedFileReference
  {
    private string _ruleName = "";
    private string _file = "";
    private string _downloadGroup = "";
    private string _installDirectory = "";
    private FileType _fileType;

    public string RuleName
    {
      get { return this._ruleName; }
      set { this._ruleName = value; }
    }

    public string File
    {
      get { return this._file; }
      set { this._file = value; }
    }

    public string DownloadGroup
    {
      get { return this._downloadGroup; }
      set { this._downloadGroup = value; }
    }

    public string InstallDirectory
    {
      get { return this._installDirectory; }
      set { this._installDirectory = value; }
    }

    public FileType FileType
    {
      get { return this._fileType; }
      set { this._fileType = value; }
    }
  }
}
