/*
 * Describes one scheme by name and description, and reports renames through the NameChanged event.
 * MacroSet listens to that event so it can rename the matching macro values. Only assignments
 * through the Name property raise the event; Load sets the field directly, so reading a file
 * raises none.
 */
using System;
using System.Xml;
using ZaldaRo.Core;

namespace ZaldaRo.Configuration
{
    public class MacroScheme : SettingsNode
    {
        public const string NODE_NAME = "MacroScheme";

        public class SchemeNameEventArgs : EventArgs
        {
            public string OldName { get; private set; }
            public string NewName { get; private set; }

            public SchemeNameEventArgs(string oldName, string newName)
            {
                OldName = oldName;
                NewName = newName;
            }
        }

        public MacroScheme(SettingsFile file)
            : base(file) { }

        #region SettingsNode Members
        public override string NodeName
        {
            get { return NODE_NAME; }
        }
        #endregion

        #region Name
        private const string SCHEME_NAME_ATTRIBUTE = "Name";
        private string _name = "";

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Assigning the current name raises nothing. Otherwise the old name is kept so
                // handlers get both names. Example: renaming "Debug" to "Test" passes OldName
                // "Debug" and NewName "Test".
                if (value != _name)
                {
                    var oldName = _name;
                    _name = value;

                    // The null check is needed because a scheme not yet added to a MacroSet may
                    // have no subscribers.
                    if (NameChanged != null)
                    {
                        NameChanged(this, new SchemeNameEventArgs(oldName, _name));
                    }
                }
            }
        }
        public event EventHandler<SchemeNameEventArgs> NameChanged;
        #endregion

        #region Description
        private const string SCHEME_DESC_ATTRIBUTE = "Description";
        private string _description = "";

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }
        #endregion

        public override void Load(XmlElement settingsNode)
        {
            // Writes the field, not the property, so loading does not count as a rename.
            _name = LoadString(settingsNode, SCHEME_NAME_ATTRIBUTE);
            _description = LoadString(settingsNode, SCHEME_DESC_ATTRIBUTE);
        }

        public override void Save(XmlElement settingsNode)
        {
            SaveString(settingsNode, SCHEME_NAME_ATTRIBUTE, _name);
            SaveString(settingsNode, SCHEME_DESC_ATTRIBUTE, _description);
        }

        public override void Validate(ValidationErrorCollection errors)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
