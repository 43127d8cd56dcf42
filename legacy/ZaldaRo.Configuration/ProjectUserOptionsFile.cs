/*
 * Binds the ProjectUserOptions node to its own settings file. InitialiseSettingNodes registers one
 * node created with this file, and the ProjectUserOptions property fetches it back by NODE_NAME.
 */
using BrisaLin.Core;
using ZaldaRo.Libraries.Core;

namespace ZaldaRo.Configuration
{
    /// <summary>
    /// Settings file holding only the per-user project options, under a
    /// ZaldaRoProjectUserOptions root element.
    /// </summary>
    public class ProjectUserOptionsFile : SettingsFile
    {
        private const string ROOT_ELEMENT_NAME = "ZaldaRoProjectUserOptions";

        public ProjectUserOptionsFile(string filename) : base(filename) { }
        public ProjectUserOptionsFile() { }

    #region Base Class Members

        protected override void InitialiseSettingNodes()
        {
            AddSettingsNode(new ProjectUserOptions(this));
        }

        protected override string RootNodeName { get { return ROOT_ELEMENT_NAME; } }

    #endregion

        public ProjectUserOptions ProjectUserOptions
        {
            get
            {
                // If GetSettings returns an object of another type under this name, the cast
                // throws InvalidCastException.
                return (ProjectUserOptions)GetSettings(ProjectUserOptions.NODE_NAME);
            }
        }
        

    }
}
