/*
 * Groups macro schemes and macros under one element and keeps them linked by scheme name. Schemes
 * sit in an observable collection whose change handler subscribes the set to each added scheme's
 * NameChanged event. As a result, renaming a scheme in the set renames the matching values in
 * every macro. Load reads the active scheme name, then all scheme elements, then all macro
 * elements, and Save writes them in that same order. GetActiveScheme and OverrideValue look up
 * names case-insensitively.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZaldaRo.Core;

namespace ZaldaRo.Configuration
{
    public class MacroSet : SettingsNode
    {
        public const string NODE_NAME = "MacroSet";

        public MacroSet(SettingsFile file)
            : base(file)
        {
            // Subscribed in the constructor so that schemes added by Load are already hooked to
            // OnSchemeNameChanged.
            _schemes.CollectionChanged += SchemesCollectionChanged;
        }

        /// <summary>
        /// Subscribes to schemes when they are added and unsubscribes when they are removed. A
        /// Reset action carries no OldItems, so a Clear leaves the handlers attached, and
        /// OnSchemeNameChanged ignores a scheme that is no longer in the set.
        /// </summary>
        private void SchemesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (MacroScheme newScheme in e.NewItems)
                {
                    newScheme.NameChanged += OnSchemeNameChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (MacroScheme oldScheme in e.OldItems)
                {
                    oldScheme.NameChanged -= OnSchemeNameChanged;
                }
            }
        }

        #region SettingsNode Members
        public override string NodeName
        {
            get { return NODE_NAME; }
        }
        #endregion

        #region Active Scheme
        private const string ACTIVE_SCHEME_NAME_ATTRIBUTE = "ActiveSchemeName";
        private string _activeSchemeName = "";

        public string ActiveSchemeName
        {
            get { return _activeSchemeName; }
            set { _activeSchemeName = value; }
        }
        #endregion

        #region Override Values
        /// <summary>
        /// Each macro whose name matches in any case gets the value for the scheme's existing
        /// entries and also as its default. Setting the default means GetSchemeValue returns this
        /// value even where that scheme has no entry or an empty one.
        /// </summary>
        public void OverrideValue(string schemeName, string macroName, string value)
        {
            foreach (var macro in _macros)
            {
                if (macro.Name.ToLower() == macroName.ToLower())
                {
                    macro.SetSchemeValue(schemeName, value);
                    macro.DefaultValue = value;
                }
            }
        }
        #endregion

        #region Schemes
        private readonly ObservableCollection<MacroScheme> _schemes = new ObservableCollection<MacroScheme>();

        /// <summary>
        /// Exposed as IList but backed by the observable collection, so Add and Remove through this
        /// property still fire the subscription handler.
        /// </summary>
        public IList<MacroScheme> Schemes
        {
            get { return _schemes; }
        }
        #endregion

        public MacroScheme GetNewScheme()
        {
            return new MacroScheme(SettingsFile);
        }

        /// <summary>
        /// The copy is not added to Schemes and has no subscribers, so setting Name in the
        /// initializer raises nothing. It keeps the source's name until it is renamed.
        /// </summary>
        public MacroScheme GetCopyOfScheme(MacroScheme schemeToCopyFrom)
        {
            return new MacroScheme(SettingsFile)
                {
                    Description = schemeToCopyFrom.Description,
                    Name = schemeToCopyFrom.Name
                };
        }

        #region Macros
        private readonly List<Macro> _macros = new List<Macro>();

        public List<Macro> Macros
        {
            get { return _macros; }
        }
        #endregion

        public Macro GetNewMacro()
        {
            return new Macro(SettingsFile);
        }

        public override void Load(XmlElement settingsNode)
        {
            _activeSchemeName = LoadString(settingsNode, ACTIVE_SCHEME_NAME_ATTRIBUTE);

            foreach (XmlElement schemeElement in settingsNode.GetElementsByTagName(MacroScheme.NODE_NAME))
            {
                // Each Add fires CollectionChanged and subscribes the scheme. Its name was set by
                // Load rather than by the Name setter, so no rename reaches the macros.
                var newScheme = new MacroScheme(SettingsFile);
                newScheme.Load(schemeElement);

                _schemes.Add(newScheme);
            }

            // Macros are read after schemes, and their MacroValue children refer to schemes only
            // by name.
            foreach (XmlElement macroElement in settingsNode.GetElementsByTagName(Macro.NODE_NAME))
            {
                var newMacro = new Macro(SettingsFile);
                newMacro.Load(macroElement);

                _macros.Add(newMacro);
            }
        }

        #region EventHandlers
        private void OnSchemeNameChanged(object sender, MacroScheme.SchemeNameEventArgs args)
        {
            if (!_schemes.Contains((MacroScheme) sender)) return;
            // Example: renaming a scheme in the set from "Debug" to "Dev" turns every macro value
            // whose scheme name is "debug", in any case, into "Dev".
            foreach (var macro in _macros)
            {
                macro.SchemeNameChanged(args.OldName, args.NewName);
            }
        }
        #endregion

        public override void Save(XmlElement settingsNode)
        {
            SaveString(settingsNode, ACTIVE_SCHEME_NAME_ATTRIBUTE, _activeSchemeName);

            foreach (var scheme in _schemes)
            {
                var schemeElement = settingsNode.OwnerDocument.CreateElement(MacroScheme.NODE_NAME);
                scheme.Save(schemeElement);

                settingsNode.AppendChild(schemeElement);
            }

            // Schemes are written before macros, matching the order Load reads them in.
            foreach (var macro in _macros)
            {
                var macroElement = settingsNode.OwnerDocument.CreateElement(Macro.NODE_NAME);
                macro.Save(macroElement);

                settingsNode.AppendChild(macroElement);
            }
        }

        public override void Validate(ValidationErrorCollection errors)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public MacroScheme GetActiveScheme()
        {
            foreach (var scheme in Schemes)
            {
                // Case-insensitive, and the first match wins. Returns null when no scheme has the
                // active name.
                if (scheme.Name.ToLower() == _activeSchemeName.ToLower())
                {
                    return scheme;
                }
            }

            return null;
        }
    }
}
