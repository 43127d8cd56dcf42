/*
 * Loads and saves an XML file whose root element carries a version attribute and one child element
 * per registered settings node. Derived classes register their nodes through AddSettingsNode while
 * the base constructor runs. Load then dispatches each matching child element to its node, and
 * Save rebuilds the whole document from the nodes and writes it out. While Save runs, the target
 * file name is exposed as SaveFilename so that nodes can write paths relative to the new location.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace ZaldaRo.Configuration
{
    /// <summary>
    /// An abstract class defining the common interface and functionality of the settings file.
    /// </summary>
    public abstract class SettingsFile
    {
        /// <summary>
        /// Keyed by each node's NodeName, which is also the element name used on load and save.
        /// </summary>
        private Dictionary<string, SettingsNode> _settings;
        private string _filename;
        private const string VERSION_ATTRIBUTE = "version";
        private string _version = string.Empty;
        private string _saveFilename;

        /// <summary>
        /// The abstract InitialiseSettingNodes runs here, before any derived constructor body, so
        /// overrides can only use state that is already set at that point.
        /// </summary>
        protected SettingsFile()
        {
            _settings = new Dictionary<string, SettingsNode>();
            InitialiseSettingNodes();

        }

        /// <summary>
        /// Override this method to create setting node instances and add them
        /// to the node list.
        /// </summary>
        protected abstract void InitialiseSettingNodes();


        /// <summary>
        /// Adds a setting node to the setting's file.  This must be call from InitaliseSettingNodes
        /// </summary>
        /// <param name="node"></param>
        protected void AddSettingsNode(SettingsNode node)
        {
            // Dictionary.Add throws ArgumentException if two nodes share a NodeName.
            _settings.Add(node.NodeName, node);
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so every node is registered before Load
        /// looks up elements.
        /// </summary>
        protected SettingsFile(string filename)
            : this()
        {
            Load(filename);
        }

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>
        /// For implementation
        /// </summary>
        public virtual bool UseRelativePaths
        {
            get { return true; }
        }

        public SettingsNode GetSettings(string nodeName)
        {
            // The indexer throws KeyNotFoundException for a name that no node registered.
            return _settings[nodeName];
        }

        public string Filename
        {
            get { return _filename; }
            set { _filename = value; }
        }

        internal string SaveFilename
        {
            get { return _saveFilename; }
        }

        protected abstract string RootNodeName { get; }

        private void Load(string filename)
        {
            // Set before parsing because nodes resolve _relative paths against the directory of
            // Filename while their Load runs.
            _filename = filename;
            XmlDocument doc = new XmlDocument();
            doc.Load(filename);
            if (doc.DocumentElement.Name != RootNodeName)
                throw new XmlException(string.Format("[{0}] is not a {1} file.", filename, RootNodeName));
            // GetAttribute returns an empty string when the root has no version attribute.
            _version = doc.DocumentElement.GetAttribute(VERSION_ATTRIBUTE);

            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                // Elements without a registered node are skipped. A registered node whose element
                // is absent is never loaded and keeps its current values. A repeated element is
                // loaded twice, and the later one wins.
                if (node is XmlElement && _settings.ContainsKey(node.Name))
                {
                    _settings[node.Name].Load((XmlElement)node);
                }
            }
            OnAfterLoad();
        }

        protected virtual void OnAfterLoad()
        {
        }

        public void Save()
        {
            Save(_filename);
        }

        public void Save(string filename)
        {
            // Set first because SavePath computes relative paths from SaveFilename while the nodes
            // write; it is cleared again once the file has been written.
            _saveFilename = filename;
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement(RootNodeName);
            doc.AppendChild(root);
            doc.DocumentElement.SetAttribute(VERSION_ATTRIBUTE, _version);

            foreach (string nodeName in _settings.Keys)
            {
                XmlElement node = doc.CreateElement(nodeName);
                _settings[nodeName].Save(node);
                root.AppendChild(node);
            }


            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.OmitXmlDeclaration = true;
            writerSettings.Indent = true;
            writerSettings.IndentChars = "  ";
            // Entitize turns newlines inside attribute values into character references so they
            // survive a reload, and NewLineOnAttributes puts each attribute on its own line.
            writerSettings.NewLineHandling = NewLineHandling.Entitize;
            writerSettings.NewLineOnAttributes = true;
            

            using (XmlWriter writer = XmlTextWriter.Create(filename, writerSettings))
            {
                doc.Save(writer);
                writer.Close();
            }

            // From here on, the parameterless Save and relative-path resolution both use the new
            // location.
            _filename = filename;
            _saveFilename = null;
            OnAfterSave();
        }

        protected virtual void OnAfterSave()
        {
        }
    }
}
