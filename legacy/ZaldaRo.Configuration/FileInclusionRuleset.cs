/*
 * Groups inclusion rules with ruleset-wide settings, namely the exe, icon and config file paths
 * and the RemoveDuplicates flag, and stores them as one XML element whose children are
 * FileInclusionRule elements. Load reads the four attributes and then builds one rule per matching
 * element. Save writes the attributes and appends one child per rule in list order.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using BrisaLin.Core;
using ZaldaRo.Libraries.Core;


namespace ZaldaRo.Configuration
{
    public class FileInclusionRuleset : SettingsNode
    {
        private const string CONFIG_FILE_ATTRIBUTE = "ConfigFilename";
        private const string ICON_FILE_ATTRIBUTE = "IconFilename";
        private const string EXE_FILE_ATTRIBUTE = "ExeFilename";
        private const string REMOVE_DUPLICATES_ATTRIBUTE = "RemoveDuplicates";
        
        public const string NODE_NAME = "FileInclusionRuleset";

        private string _configFilename = string.Empty;
        private string _iconFilename = string.Empty;
        private string _exeFilename = string.Empty;
        private bool _removeDuplicates = true;
        /// <summary>
        /// Rules exposes this list directly, so callers add and remove rules on it, and its order
        /// is the order in which Save writes them.
        /// </summary>
        private readonly List<FileInclusionRule> _rules = new List<FileInclusionRule>();

        public FileInclusionRuleset(SettingsFile file) : base(file) { }

        public string ConfigFilename
        {
            get { return _configFilename; }
            set { _configFilename = value; }
        }

        public string IconFilename
        {
            get { return _iconFilename; }
            set { _iconFilename = value; }
        }

        public string ExeFilename
        {
            get { return _exeFilename; }
            set { _exeFilename = value; }
        }

        public bool RemoveDuplicates
        {
            get { return _removeDuplicates; }
            set { _removeDuplicates = value; }
        }

        public List<FileInclusionRule> Rules
        {
            get { return _rules; }
        }

        /// <summary>
        /// Builds a rule bound to the same SettingsFile and names it from the current count, but
        /// does not add it to Rules. With two rules present the name is "Inclusion Rule 3". Calling
        /// again before adding gives the same name, and the name is not checked against existing
        /// ones.
        /// </summary>
        public FileInclusionRule GetNewRule()
        {
           FileInclusionRule rule = new FileInclusionRule(SettingsFile);
           rule.RuleName = string.Format("Inclusion Rule {0}", Rules.Count + 1);

           return rule;
        }

    #region SettingsNode Members

        public override string NodeName { get { return NODE_NAME; } }


        public override void Load(XmlElement settingsNode)
        {
            _exeFilename = LoadPath(settingsNode, EXE_FILE_ATTRIBUTE);
            _iconFilename = LoadPath(settingsNode, ICON_FILE_ATTRIBUTE);
            _configFilename = LoadPath(settingsNode, CONFIG_FILE_ATTRIBUTE);
            _removeDuplicates = LoadBoolean(settingsNode, REMOVE_DUPLICATES_ATTRIBUTE, true);

            FileInclusionRule rule;
            // GetElementsByTagName matches elements at any depth, not only direct children. Rules
            // are appended to whatever the list already holds, so a second Load on the same
            // instance repeats them.
            foreach (XmlElement node in settingsNode.GetElementsByTagName(FileInclusionRule.NODE_NAME))
            {
                rule = new FileInclusionRule(SettingsFile);
                rule.Load(node);
                _rules.Add(rule);
            }
        }

        public override void Save(XmlElement settingsNode)
        {
            SavePath(settingsNode, EXE_FILE_ATTRIBUTE, _exeFilename);
            SavePath(settingsNode, ICON_FILE_ATTRIBUTE, _iconFilename);
            SavePath(settingsNode, CONFIG_FILE_ATTRIBUTE, _configFilename);
            SaveValue(settingsNode, REMOVE_DUPLICATES_ATTRIBUTE, _removeDuplicates);

            XmlElement node;
            foreach(FileInclusionRule rule in _rules)
            {
                // Each rule gets a fresh element from the owner document before it is filled and
                // appended. Child elements already under settingsNode are not removed.
                node = settingsNode.OwnerDocument.CreateElement(FileInclusionRule.NODE_NAME);
                rule.Save(node);
                settingsNode.AppendChild(node);
            }
        }

        public override void Validate(ValidationErrorCollection errors)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    #endregion
    }
}
