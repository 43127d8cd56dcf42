/*
 * Represents a project file as a SettingsFile with seven registered settings nodes and a
 * user-options file stored next to it. The constructor that takes a file name opens the options
 * file when it exists and otherwise starts an empty one, and both constructors then set the
 * version constant. Typed properties fetch each node from the base class by key and cast it.
 * OnAfterSave writes the user options, tying them to saves of the project.
 */
using System.IO;
using ZaldaRo.Libraries.Core;
using BrisaLin.Core;

namespace ZaldaRo.Configuration
{
    public class Project : SettingsFile
    {
        public const string VERSION = "2.2";
        public const string FILE_EXTENSION_NO_DOT = "cmproj";
        public const string USER_OPTIONS_FILE_EXTENSION_NO_DOT = "cmpuo";
        public const string FILE_EXTENSION = "." + FILE_EXTENSION_NO_DOT;
        public const string USER_OPTIONS_FILE_EXTENSION = "." + USER_OPTIONS_FILE_EXTENSION_NO_DOT;

        private const string ROOT_ELEMENT_NAME = "ZaldaRoProject";

        private ProjectUserOptionsFile _userOptionsFile;

        public Project(string filename)
            : base(filename)
        {
            if (File.Exists(OptionsFileName))
            {
                _userOptionsFile = new ProjectUserOptionsFile(OptionsFileName);
            }
            else
            {
                _userOptionsFile = new ProjectUserOptionsFile();
            }
            // Assigned after the base constructor has run, so Version holds this class's constant
            // whatever the base set.
            Version = VERSION;
        }

        public Project()
        {
            _userOptionsFile = new ProjectUserOptionsFile();
            Version = VERSION;
        }

        /// <summary>
        /// Declared new, so this is a separate static property from any CurrentProject on the base
        /// class, and a value set through one is not seen through the other.
        /// </summary>
        public new static Project CurrentProject { get; set; }

        /// <summary>
        /// Errors are checked before warnings. Example: no errors and two warnings gives Warning
        /// when Properties.IgnoreWarnings is true and Abort when it is false; no errors and no
        /// warnings gives Success.
        /// </summary>
        public BuildResult GetBuildResult(ValidationErrorCollection errors)
        {
            if (errors.Errors.Count > 0)
                return BuildResult.Error;

            if (errors.Warnings.Count > 0)
            {
                return Properties.IgnoreWarnings ? BuildResult.Warning : BuildResult.Abort;
            }

            return BuildResult.Success;
        }

        public override bool UseRelativePaths
        {
            // Read from the ProjectProperties node on every access, so it follows changes made to
            // that node.
            get { return ((ProjectProperties)GetSettings("ProjectProperties")).UseRelativePaths; }
        }

        private string OptionsFileName
        {
            get
            {
                // Example: a Filename of Work\App.cmproj gives Work\App.cmpuo, since only the
                // extension changes.
                var basePath = Path.GetDirectoryName(Filename);
                string fileBase = Path.GetFileNameWithoutExtension(Filename);
                return Path.Combine(basePath, fileBase + USER_OPTIONS_FILE_EXTENSION);
            }
        }

        public void SaveUserOptions()
        {
            _userOptionsFile.Save(OptionsFileName);
        }

        protected override void OnAfterSave()
        {
            SaveUserOptions();
        }

        /// <summary>
        /// Registers the seven nodes in this order, each one constructed with this project as its
        /// SettingsFile.
        /// </summary>
        protected override void InitialiseSettingNodes()
        {
            AddSettingsNode(new GeneralInformation(this));
            AddSettingsNode(new InstallationSettings(this));
            AddSettingsNode(new UpdateSettings(this));
            AddSettingsNode(new BuildSettings(this));
            AddSettingsNode(new FileInclusionRuleset(this));
            AddSettingsNode(new ProjectProperties(this));
            AddSettingsNode(new MacroSet(this));
        }

        protected override string RootNodeName
        {
            get { return ROOT_ELEMENT_NAME; }
        }

        /// <summary>
        /// Comes from whichever options file the constructor chose, either the one loaded from disk
        /// or a new one.
        /// </summary>
        public ProjectUserOptions UserOptions
        {
            get { return _userOptionsFile.ProjectUserOptions; }
        }

        public ProjectProperties Properties
        {
            get { return (ProjectProperties)GetSettings("ProjectProperties"); }
        }

        public GeneralInformation GeneralInformation
        {
            get { return (GeneralInformation)GetSettings("GeneralSettings"); }
        }

        public InstallationSettings InstallationSettings
        {
            get { return (InstallationSettings)GetSettings(InstallationSettings.NODE_NAME); }
        }

        public UpdateSettings UpdateSettings
        {
            get { return (UpdateSettings)GetSettings(UpdateSettings.NODE_NAME); }
        }

        public BuildSettings BuildSettings
        {
            get { return (BuildSettings)GetSettings(BuildSettings.NODE_NAME); }
        }

        public FileInclusionRuleset FileInclusionRuleset
        {
            get { return (FileInclusionRuleset)GetSettings("FileInclusionRuleset"); }
        }

        public MacroSet MacroSet
        {
            get { return (MacroSet)GetSettings(MacroSet.NODE_NAME); }
        }
    }
}
