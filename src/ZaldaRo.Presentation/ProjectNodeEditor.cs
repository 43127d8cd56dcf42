using System;
using ZaldaRo.Configuration;

namespace ZaldaRo.Presentation
{
    /// <summary>
    /// Base for editors that show a project; its help members feed the help screen.
    /// </summary>
    public class ProjectNodeEditor : Controls.UiMapperControl, IHelpAreaControl
    {
        private Project _project;

        /// <summary>
        /// Gets or sets the active project for display in the editor.
        /// </summary>
        /// <value>The active project.</value>
        public Project CurrentProject
        {
            get { return _project; }
            set { _project = value; }

        }


        /// <summary>
        /// Shortcut to the project properties node of the current project.
        /// </summary>
        protected ProjectProperties CurrentProjProperties
        {
            // Throws a NullReferenceException when no project has been assigned, so set
            // CurrentProject before reading properties.
            get { return _project.Properties; }
        }

        /// <summary>
        /// Shortcut to the preferences node.
        /// </summary>
        protected PreferencesNode CurrentPreferences
        {
            // Reads the shared Preferences.Values, not anything held by this editor, so every
            // editor sees the same node.
            get { return Preferences.Values; }
        }

        #region IHelpAreaControl Members

        /// <summary>
        /// Gets the name of the node editor.
        /// </summary>
        /// <remarks> Will be used to populate the drop down list
        /// of node editors on the help screen.
        /// </remarks>
        /// <value>The display name.</value>
        public virtual string DisplayName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets a summary of the current node editor.
        /// </summary>
        /// <value>The summary.</value>
        public virtual string Summary
        {
            get { return Constants.HelpStrings.NO_HELP_AVAILABLE_LONG; }
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public virtual string Title
        {
            get { return DisplayName; }
        }

        public virtual string Context
        {
            get
            {
                // Spaces become underscores and the text is lower-cased, so "Project Properties"
                // gives "project_properties". The base DisplayName is empty, so the context is
                // empty unless a subclass overrides it.
                return DisplayName.Replace(" ", "_").ToLower();
            }
        }

        #endregion
    }
}
