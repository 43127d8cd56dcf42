/*
 * Provides one lazily created preferences file. On first access it loads the file from the special
 * preferences path, or creates a default one and saves it there. The InitialiseSettingNodes
 * override registers a single PreferencesNode and forwards that node's change notifications
 * through a static ValuesChanged event. Values reaches the node through Instance, so reading any
 * preference first triggers the load.
 */
#region Using

using System;
using System.IO;

using ZaldaRo.Core;

using ZaldaRo.ManifestBuilder;
using ZaldaRo.Configuration;
using System.Runtime.CompilerServices;
using ZaldaRo.Presentation;

#endregion

namespace ZaldaRo.Presentation
{
    public class Preferences : SettingsFile
    {
        #region Construction

        private Preferences(string filename)
            : base(filename)
        {
        }

        private Preferences()
        { }

        #endregion

        #region Public properties 
        public static Preferences Instance
        {
            get
            {
                // Create the file if it doesn't exist
                if (_instance == null)
                {

                    string filename = FileManager.GetSpecialFilename(SpecialFiles.PreferencesFile);

                    if (File.Exists(filename))
                    {
                        _instance = new Preferences(filename);
                    }
                    else
                    {
                        // With no file on disk, defaults come from the parameterless constructor
                        // and are saved to filename, so later runs take the load branch.
                        _instance = new Preferences();
                        _instance.Save(filename);
                    }

                }

                return _instance;
            }
        }

        #endregion

        #region Private Fields

        private static Preferences _instance = null;

        #endregion

        #region Override methods

        protected override void InitialiseSettingNodes()
        {

            _preferencesNode = new PreferencesNode(this);
            // Subscribing here lets a change to any node value reach listeners of the static
            // Preferences event.
            _preferencesNode.ValuesChanged += PreferencesNode_ValuesChanged;
            AddSettingsNode(_preferencesNode);
        }

        private void PreferencesNode_ValuesChanged(object sender, EventArgs e)
        {
            // Use the Preferences values changed event that is 'all encompassing' of all preferences nodes
            if (ValuesChanged != null)
                ValuesChanged(this, e);
        }

        public static event EventHandler ValuesChanged;
        #endregion

        #region Preferences values

        public static PreferencesNode Values
        {
            // Going through Instance makes sure the file has been loaded or created before the
            // node is read.
            get { return Instance._preferencesNode; }
        }

        PreferencesNode _preferencesNode = null;

        #endregion

        protected override string RootNodeName
        {
            get { return "Preferences"; }
        }
    }
}
