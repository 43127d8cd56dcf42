/*
 * Represents one project as a settings file made of named settings nodes, plus a per-user options
 * file kept beside it with the same base name. The constructors set the format version and either
 * load the user options from disk or create new ones. InitialiseSettingNodes registers the seven
 * nodes, and each typed property fetches one back by name and casts it. OnAfterSave writes the
 * user options alongside the project. GetBuildResult turns a validation result into a build
 * outcome, using the project's IgnoreWarnings property.
 */
using System.IO;
using ZaldaRo.Core;

namespace ZaldaRo.Configuration
{
    public class Project : SettingsFile
    {
        /// <summary>
        /// Both constructors write this value into Version.
        /// </summary>
        public const string VERSION = "2.12";
        public const string FILE_EXTENSION_NO_DOT = "cmproj";
        public const string USER_OPTIONS_FILE_EXTENSION_NO_DOT = "cmpuo";

        /// <summary>
        /// Built from the dotless constants: "." + "cmproj" gives ".cmproj", and likewise ".cmpuo"
        /// for user options.
        /// </summary>
        public const string FILE_EXTENSION = "." + FILE_EXTENSION_NO_DOT;

        public const string USER_OPTIONS_FILE_EXTENSION =
            "." + USER_OPTIONS_FILE_EXTENSION_NO_DOT;

        private const string ROOT_ELEMENT_NAME = "ZaldaRoProject";

        private ProjectUserOptionsFile _userOptionsFile;

        /// <summary>
        /// Static, so one value is shared by the whole process. It starts null and changes only
        /// when a caller assigns it.
        /// </summary>
        public static Project CurrentProject { get; set; } = null;

        public Project(string filename) : base(filename)
        {
            // Reads the companion options file when it already exists. Otherwise a new options
            // object is created, and it reaches disk only when SaveUserOptions runs.
            if (File.Exists(OptionsFileName))
            {
                _userOptionsFile = new ProjectUserOptionsFile(OptionsFileName);
            }
            else
            {
                _userOptionsFile = new ProjectUserOptionsFile();
            }

            // Set after the base constructor has run, so Version ends up as VERSION whatever the
            // base constructor put there.
            Version = VERSION;
        }

        public Project()
        {
            _userOptionsFile = new ProjectUserOptionsFile();
            Version = VERSION;
        }

        /// <summary>
        /// Any error gives Fail, whatever the warnings. Warnings alone give SuccessWithWarnings
        /// when IgnoreWarnings is set and FailWithWarnings otherwise, and neither gives Success.
        /// For example, 0 errors and 2 warnings with IgnoreWarnings false gives FailWithWarnings.
        /// </summary>
        public BuildResult GetBuildResult(ValidationErrorCollection errors)
        {
            // Errors?
            if (errors.Errors.Count > 0)
            {
                return BuildResult.Fail;
            }

            // Warnings?
            if (errors.Warnings.Count > 0)
            {
                // Warnings ignored?
                if (Properties.IgnoreWarnings)
                {
                    return BuildResult.SuccessWithWarnings;
                }

                return BuildResult.FailWithWarnings;
            }

            return BuildResult.Success;
        }

        /// <summary>
        /// Forwards to ProjectProperties, so the choice is stored with the project's own settings.
        /// </summary>
        public override bool UseRelativePaths => Properties.UseRelativePaths;

        #region User-specific options

        /// <summary>
        /// Gets the project user options.
        /// </summary>
        /// <value>The project user options.</value>
        public ProjectUserOptions UserOptions => _userOptionsFile.ProjectUserOptions;

        /// <summary>
        /// Same folder and base name as Filename, with the user options extension. For example,
        /// Work\App.cmproj gives Work\App.cmpuo.
        /// </summary>
        private string OptionsFileName {
            get
            {
                var path = Path.GetDirectoryName(Filename);
                var name = Path.GetFileNameWithoutExtension(Filename);

                return Path.Combine(path, name + USER_OPTIONS_FILE_EXTENSION);
            }
        }

        public void SaveUserOptions()
        {
            _userOptionsFile.Save(OptionsFileName);
        }

        /// <summary>
        /// Writes the user options to the path derived from the current Filename, so after a save
        /// they sit next to the project file under its name.
        /// </summary>
        protected override void OnAfterSave()
        {
            SaveUserOptions();
        }

        #endregion

        #region Settings nodes

        /// <summary>
        /// Registers the seven nodes. The typed properties below fetch nodes back by name, so each
        /// lookup name must match the NodeName of the node it casts to.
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

        #endregion

        /// <summary>
        /// The project's root element name, distinct from the node names registered above.
        /// </summary>
        protected override string RootNodeName => ROOT_ELEMENT_NAME;

        /// <summary>
        /// Gets the properties of the project.
        /// </summary>
        /// <value>The project properties.</value>
        public ProjectProperties Properties => (ProjectProperties) GetSettings("ProjectProperties");

        /// <summary>
        /// Gets the general information node.
        /// </summary>
        /// <value>The general information.</value>
        public GeneralInformation GeneralInformation => (GeneralInformation) GetSettings(GeneralInformation.NODE_NAME);

        /// <summary>
        /// Gets the installation  settings node.
        /// </summary>
        /// <value>The installation settings.</value>
        public InstallationSettings InstallationSettings => (InstallationSettings) GetSettings(InstallationSettings.NODE_NAME);

        /// <summary>
        /// Gets the update settings node.
        /// </summary>
        /// <value>The update settings.</value>
        public UpdateSettings UpdateSettings => (UpdateSettings) GetSettings("UpdateSettings");

        /// <summary>
        /// Gets the build settings node.
        /// </summary>
        /// <value>The build settings.</value>
        public BuildSettings BuildSettings => (BuildSettings) GetSettings("BuildSettings");

        /// <summary>
        /// Gets the file inclusion ruleset node.
        /// </summary>
        /// <value>The file inclusion ruleset.</value>
        public FileInclusionRuleset FileInclusionRuleset => (FileInclusionRuleset) GetSettings("FileInclusionRuleset");

        /// <summary>
        /// Gets the macro set node.
        /// </summary>
        /// <value>The macro set.</value>
        public MacroSet MacroSet => (MacroSet) GetSettings("MacroSet");
    }
}
