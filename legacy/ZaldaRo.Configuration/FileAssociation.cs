/*
 * Holds one file-association entry (extension, description, ProgId and icon file) and moves it
 * between fields and attributes of an XML element through the base class's load and save helpers.
 * Load and Save use the same four attribute names, so an element written by Save can be read back
 * by Load.
 */
using System.Xml;
using BrisaLin.Core;

namespace ZaldaRo.Configuration
{
  public class FileAssociation : SettingsNode
  {

    public const string NODE_NAME = "FileAssociation";

    const string FILE_EXTENSION_ATTRIBUTE = "FileExtension";
    const string DESCRIPTION_ATTRIBUTE = "Description";
    const string PROG_ID_ATTRIBUTE = "ProgId";
    const string ICON_FILE_NAME_ATTRIBUTE = "IconFileName";

    /// <summary>
    /// The fields start as empty strings, so the getters return empty rather than null until Load
    /// runs or a setter assigns null.
    /// </summary>
    string _fileExtension = "";
    string _description = "";
    string _progId = "";
    string _iconFileName = "";

    public FileAssociation(SettingsFile file)
      : base(file)
    {
    }

    public override string NodeName
    {
      // Returns the shared constant, so the name callers can read from NODE_NAME and from an
      // instance is the same.
      get { return FileAssociation.NODE_NAME; }
    }

    public string FileExtension
    {
      get { return _fileExtension; }
      set { _fileExtension = value; }
    }

    public string Description
    {
      get { return _description; }
      set { _description = value; }
    }

    public string ProgId
    {
      get { return _progId; }
      set { _progId = value; }
    }

    public string IconFileName
    {
      get { return _iconFileName; }
      set { _iconFileName = value; }
    }

    public override void Load(XmlElement settingsNode)
    {
      // Load overwrites all four fields from the element's attributes.
      _fileExtension = base.LoadString(settingsNode, FILE_EXTENSION_ATTRIBUTE);
      _description = base.LoadString(settingsNode, DESCRIPTION_ATTRIBUTE);
      _progId = base.LoadString(settingsNode, PROG_ID_ATTRIBUTE);
      _iconFileName = base.LoadPath(settingsNode, ICON_FILE_NAME_ATTRIBUTE);
    }

    public override void Save(XmlElement settingsNode)
    {
      base.SaveString(settingsNode, FILE_EXTENSION_ATTRIBUTE, _fileExtension);
      base.SaveString(settingsNode, DESCRIPTION_ATTRIBUTE, _description);
      base.SaveString(settingsNode, PROG_ID_ATTRIBUTE, _progId);
      // The icon file goes through the path helpers on both load and save, unlike the three string
      // attributes.
      base.SavePath(settingsNode, ICON_FILE_NAME_ATTRIBUTE, _iconFileName);
    }

    /// <summary>
    /// Adds nothing to errors, so every value, empty included, passes validation.
    /// </summary>
    public override void Validate(ValidationErrorCollection errors)
    {
      // nothing to validate.
    }

  }
}
