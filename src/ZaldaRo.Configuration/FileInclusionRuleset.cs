/*
 * Holds the executable, icon and config file names, a duplicate-removal flag, and an ordered list
 * of FileInclusionRule children for one ruleset element. Load reads the attributes, then builds
 * one rule from each FileInclusionRule descendant element and appends it to Rules. Save writes the
 * attributes, then appends one new child element per rule, in list order. GetNewRule only creates
 * a named rule tied to the same settings file; callers add it to Rules themselves.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using ZaldaRo.Core;

namespace ZaldaRo.Configuration
{
    public class FileInclusionRuleset : SettingsNode
    {
        private const string CONFIG_FILE_ATTRIBUTE = "ConfigFilename";
        private const string ICON_FILE_ATTRIBUTE = "IconFilename";
        private const string EXE_FILE_ATTRIBUTE = "ExeFilename";
        private const string REMOVE_DUPLICATES_ATTRIBUTE = "RemoveDuplicates";
        public const string NODE_NAME = "FileInclusionRuleset";

        public FileInclusionRuleset(SettingsFile file)
            : base(file) { }

        #region Config File Name
        private string _configFilename = "";

        public string ConfigFilename
        {
            get { return _configFilename; }
            set { _configFilename = value; }
        }
        #endregion

        #region Icon File Name
        private string _iconFilename = "";

        public string IconFilename
        {
            get { return _iconFilename; }
            set { _iconFilename = value; }
        }
        #endregion

        #region Exe File Name
        private string _exeFilename = "";

        public string ExeFilename
        {
            get { return _exeFilename; }
            set { _exeFilename = value; }
        }
        #endregion

        #region Duplicate File removal flag
        /// <summary>
        /// True both here and as Load's fallback, so removal stays on unless the attribute says
        /// otherwise.
        /// </summary>
        private bool _removeDuplicates = true;

        public bool RemoveDuplicates
        {
            get { return _removeDuplicates; }
            set { _removeDuplicates = value; }
        }
        #endregion

        #region Rules
        /// <summary>
        /// The reference is readonly: callers can change the list's contents through Rules but
        /// cannot replace the list, so Save writes the same list that Load filled.
        /// </summary>
        private readonly List<FileInclusionRule> _rules = new List<FileInclusionRule>();

        public List<FileInclusionRule> Rules
        {
            get { return _rules; }
        }
        #endregion

        #region GetNewRule
        public FileInclusionRule GetNewRule()
        {
            // The name counts from the current list size: with two rules it gives "Inclusion Rule
            // 3". The rule is not added to the list, so two calls with no Add in between give the
            // same name.
            return new FileInclusionRule(SettingsFile)
                {
                    RuleName = "Inclusion Rule " + (Rules.Count + 1).ToString()
                };
        }
        #endregion

        #region SettingsNode Members
        public override string NodeName
        {
            get { return NODE_NAME; }
        }
        #endregion

        public override void Load(XmlElement settingsNode)
        {
            _exeFilename = LoadPath(settingsNode, EXE_FILE_ATTRIBUTE);
            _iconFilename = LoadPath(settingsNode, ICON_FILE_ATTRIBUTE);
            _configFilename = LoadPath(settingsNode, CONFIG_FILE_ATTRIBUTE);
            _removeDuplicates = LoadBoolean(settingsNode, REMOVE_DUPLICATES_ATTRIBUTE, true);

            // GetElementsByTagName searches all descendants, not only direct children, in document
            // order. Each loaded rule is appended after any rules already in the list.
            foreach (XmlElement ruleElement in settingsNode.GetElementsByTagName(FileInclusionRule.NODE_NAME))
            {
                var newRule = new FileInclusionRule(SettingsFile);
                newRule.Load(ruleElement);

                _rules.Add(newRule);
            }
        }

        public override void Save(XmlElement settingsNode)
        {
            SavePath(settingsNode, EXE_FILE_ATTRIBUTE, _exeFilename);
            SavePath(settingsNode, ICON_FILE_ATTRIBUTE, _iconFilename);
            SavePath(settingsNode, CONFIG_FILE_ATTRIBUTE, _configFilename);
            SaveValue(settingsNode, REMOVE_DUPLICATES_ATTRIBUTE, _removeDuplicates);

            foreach (var rule in _rules)
            {
                // Each rule gets a new element created by the same owner document, which the rule
                // then fills. AppendChild requires the element to belong to that document.
                var ruleElement = settingsNode.OwnerDocument.CreateElement(FileInclusionRule.NODE_NAME);
                rule.Save(ruleElement);

                settingsNode.AppendChild(ruleElement);
            }
        }

        public override void Validate(ValidationErrorCollection errors)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
