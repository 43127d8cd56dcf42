/*
 * Expands bracketed macro tokens such as [ProductName] in text using a project's values, and can
 * also put tokens back where those values appear. Expansion runs the project's user-defined macros
 * first, each using its value for the macro set's active scheme, and then the four built-in macros
 * taken from the project's general information and properties. Whole files can be expanded, with
 * extra literal substitutions applied afterwards. A static registration holds the current
 * project's macro set, which supplies cached token lists and scheme information; replacing or
 * changing it clears the cached custom names and raises MacrosChanged.
 */
using System;
using ZaldaRo.Configuration;
using System.Collections.Generic;
using BrisaLin.Core;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace ZaldaRo.Configuration
{
    public static class MacroManager
    {
        /// <summary>
        /// Built-in macro names. Text holds them in bracketed form, for example [ProductVersion].
        /// </summary>
        public const string MACRO_APP_NAME = "ProductName";
        public const string MACRO_COMPANY_NAME = "Publisher";
        public const string MACRO_APP_VERSION = "ProductVersion";
        public const string MACRO_DEBUG_OR_RELEASE = "DebugOrRelease";

        // String Constants
        private const string MACRO_OPEN_TAG = "[";
        private const string MACRO_CLOSE_TAG = "]";
        private const string DEBUG = "Debug";
        private const string RELEASE = "Release";

        /// <summary>
        /// Lazily built token caches. The custom-name cache is cleared whenever the registered
        /// macro set is replaced or reported as changed.
        /// </summary>
        static private string[] _builtInMacroNames = null;
        static private string[] _currentProjectMacroNames = null;
        static private MacroSet _currentProjectMacros = null;

        /// <summary>
        /// Raised with a null sender whenever the registered macros are replaced or marked as
        /// changed.
        /// </summary>
        public static event EventHandler MacrosChanged;

        public static string ReplaceAllMacros(string input, Project project)
        {
            return ReplaceAllMacros(input, project, null);
        }

        /// <summary>
        /// Returns input unchanged when project is null. User-defined macros are expanded before
        /// the built-ins, so a user macro whose value contains [ProductName] still ends up fully
        /// expanded. Names found are appended to macrosReplaced when it is not null.
        /// </summary>
        public static string ReplaceAllMacros(string input, Project project, List<string> macrosReplaced)
        {
            if (project == null)
            {
                return input;
            }
            input = ReplaceUserDefinedMacros(input, project, macrosReplaced);
            input = ReplaceBuiltInMacros(input, project, macrosReplaced);

            return input;
        }

        /// <summary>
        /// Reads the whole source file, expands its macros, then applies each additional (find,
        /// replace) pair in list order to the already expanded text. The result overwrites any
        /// existing target file. With a null project, only the additional pairs change the text.
        /// </summary>
        public static void ReplaceAllMacrosInFile(string sourceFilename, string targetFilename, Project project, List<Tuple<string, string>> additionalReplacements)
        {
            string fileText;
            using (var reader = new StreamReader(sourceFilename))
            {
                fileText = reader.ReadToEnd();
                reader.Close();
            }

            fileText = MacroManager.ReplaceAllMacros(fileText, project);
            if (additionalReplacements != null)
            {
                foreach (var replacement in additionalReplacements)
                {
                    fileText = fileText.Replace(replacement.Item1, replacement.Item2);
                }
            }
            using (var writer = new StreamWriter(targetFilename, false))
            {
                writer.Write(fileText);
                writer.Close();
            }
        }

        /// <summary>
        /// Replaces all occurrences of "built-in" macros with the actual values. If project is null, input is returned with no replacements.
        /// </summary>
        public static string ReplaceBuiltInMacros(string input, Project project)
        {
            return ReplaceBuiltInMacros(input, project, null);
        }

        /// <summary>
        /// Replaces all occurrences of "built-in" macros with the actual values. If project is null, input is returned with no replacements.
        /// </summary>
        /// <param name="macrosReplaced">Collection of the names of macros that were found in the input</param>
        public static string ReplaceBuiltInMacros(string input, Project project, List<string> macrosReplaced)
        {
            if (project == null)
            {
                return input;
            }
            // Application and company names may themselves contain user-defined macros, so those
            // are expanded first. Version and debug/release use their ToString text.
            input = ReplaceMacro(input, MACRO_APP_NAME, ReplaceUserDefinedMacros(project.GeneralInformation.ApplicationName, project), macrosReplaced);
            input = ReplaceMacro(input, MACRO_APP_VERSION, project.GeneralInformation.ApplicationVersion.ToString(), macrosReplaced);
            input = ReplaceMacro(input, MACRO_COMPANY_NAME, ReplaceUserDefinedMacros(project.GeneralInformation.CompanyName, project), macrosReplaced);
            input = ReplaceMacro(input, MACRO_DEBUG_OR_RELEASE, project.Properties.DebugOrRelease.ToString(), macrosReplaced);
            return input;
        }

        public static string ReplaceUserDefinedMacros(string input, Project project)
        {
            return ReplaceUserDefinedMacros(input, project, null);
        }

        /// <summary>
        /// Only replaces user defined macros, optionally adds list of macros that were replaced
        /// </summary>
        /// <param name="macrosReplaced">Collection of the names of macros that were found in the input</param>
        private static string ReplaceUserDefinedMacros(string input, Project project, List<string> macrosReplaced)
        {
            if (project == null)
            {
                return input;
            }
            string value;
            // Macros are replaced in list order. A token in an earlier macro's value is expanded
            // when the later macro with that name is processed, but a later value's tokens for
            // earlier macros stay as written.
            foreach (var macro in project.MacroSet.Macros)
            {
                value = macro.GetSchemeValue(project.MacroSet.ActiveSchemeName);
                input = ReplaceMacro(input, macro.Name, value, macrosReplaced);
            }
            return input;
        }

        private static string ReplaceMacro(string input, string macro, string macroValue, List<string> macrosReplaced)
        {
            var macroText = GetMacroString(macro);
            // The name is recorded at most once per call, and only when its token occurs. A null
            // list skips recording.
            if (macrosReplaced != null && input.Contains(macroText))
            {
                macrosReplaced.Add(macro);
            }
            return input.Replace(macroText, macroValue);
        }

        public static string InsertMacros(string input, Project project, List<string> macrosToInsert)
        {
            if (project == null)
            {
                return input;
            }

            if (macrosToInsert.Contains(MacroManager.MACRO_APP_NAME))
            {
                input = InsertMacro(input, MacroManager.MACRO_APP_NAME, ReplaceUserDefinedMacros(project.GeneralInformation.ApplicationName, project));
            }

            if (macrosToInsert.Contains(MacroManager.MACRO_APP_VERSION))
            {
                input = InsertMacro(input, MacroManager.MACRO_APP_VERSION, project.GeneralInformation.ApplicationVersion.ToString());
            }

            if (macrosToInsert.Contains(MacroManager.MACRO_COMPANY_NAME))
            {
                input = InsertMacro(input, MacroManager.MACRO_COMPANY_NAME, ReplaceUserDefinedMacros(project.GeneralInformation.CompanyName, project));
            }

            if (macrosToInsert.Contains(MacroManager.MACRO_DEBUG_OR_RELEASE))
            {
                input = InsertMacro(input, MacroManager.MACRO_DEBUG_OR_RELEASE, project.Properties.DebugOrRelease.ToString());
            }

            return input;
        }

        private static string InsertMacro(string input, string macro, string macroValue)
        {
            // string.Replace throws on a null or empty search value, so an unset value leaves
            // input as it is. Every occurrence of the value is replaced, including occurrences
            // inside longer words.
            if (!string.IsNullOrEmpty(macroValue))
                return input.Replace(macroValue, GetMacroString(macro));
            return input;
        }

        static public string GetMacroString(string macro)
        {
            // Wraps a name in the bracket tags, for example "Publisher" gives "[Publisher]".
            return MACRO_OPEN_TAG + macro + MACRO_CLOSE_TAG;
        }

        /// <summary>
        /// Gets the full set of built-in macro names that may be used with project settings
        /// </summary>
        static public string[] BuiltInMacroNames
        {
            get
            {
                // Built once on first read. The names are constants, so the array never needs
                // resetting.
                if (_builtInMacroNames == null)
                {
                    _builtInMacroNames = new string[] 
                    { 
                        GetMacroString(MACRO_COMPANY_NAME), 
                        GetMacroString(MACRO_APP_NAME), 
                        GetMacroString(MACRO_APP_VERSION),
                        GetMacroString(MACRO_DEBUG_OR_RELEASE)
                    };
                }

                return _builtInMacroNames;
            }
        }

        public static string ActiveProjectMacroScheme
        {
            get
            {
                // Before any project is registered, this returns an empty scheme name, and the
                // schemes property returns a new empty list.
                if (_currentProjectMacros != null)
                {
                    return _currentProjectMacros.ActiveSchemeName;
                }
                return string.Empty;
            }
        }

        public static List<MacroScheme> CurrentProjectMacroSchemes
        {
            get
            {
                if (_currentProjectMacros != null)
                {
                    return _currentProjectMacros.Schemes;
                }
                return new List<MacroScheme>();
            }
        }

        /// <summary>
        /// Gets the full set of custom macro names which reflect the names needed to build the string (not just the names)
        /// </summary>
        static public string[] CurrentProjectMacroNames
        {
            get
            {
                // Cached until RegisterProjectMacros or ProjectMacrosChanged clears it. With no
                // registered set, an empty array is cached.
                if (_currentProjectMacroNames == null)
                {
                    if (_currentProjectMacros != null)
                    {
                        _currentProjectMacroNames = new string[_currentProjectMacros.Macros.Count];
                        for (int i = 0; i < _currentProjectMacros.Macros.Count; i++)
                        {
                            _currentProjectMacroNames[i] = GetMacroString(_currentProjectMacros.Macros[i].Name);
                        }
                    }
                    else
                    {
                        _currentProjectMacroNames = new string[0];
                    }
                }

                return _currentProjectMacroNames;
            }
        }

        static public string InsertDbgMacro(string text)
        {
            // Turns Debug or Release path segments into the build-type token. For example,
            // C:\out\Debug\bin becomes C:\out\[DebugOrRelease]\bin and C:\out\Release becomes
            // C:\out\[DebugOrRelease]. Matching is case-sensitive and needs the backslashes.
            text = text.Replace(@"\Debug\", @"\" + GetMacroString(MacroManager.MACRO_DEBUG_OR_RELEASE) + @"\");
            if (text.EndsWith(@"\Debug"))
            {
                // Cutting DEBUG.Length characters removes only the word and keeps the backslash
                // before it.
                text = text.Substring(0, text.Length - DEBUG.Length) + GetMacroString(MacroManager.MACRO_DEBUG_OR_RELEASE);
            }

            // cover any rogue release dirs
            text = text.Replace(@"\Release\", @"\" + GetMacroString(MacroManager.MACRO_DEBUG_OR_RELEASE) + @"\");
            if (text.EndsWith(@"\Release"))
            {
                text = text.Substring(0, text.Length - RELEASE.Length) + GetMacroString(MacroManager.MACRO_DEBUG_OR_RELEASE);
            }
            return text;
        }

        /// <summary>
        /// Registers the current project's macros
        /// </summary>
        static public void RegisterProjectMacros(Project project)
        {
            // The name cache is cleared before the event is raised, so listeners that read
            // CurrentProjectMacroNames get names from the new set. project must not be null.
            _currentProjectMacroNames = null;
            _currentProjectMacros = project.MacroSet;
            if (MacrosChanged != null)
            {
                MacrosChanged(null, new EventArgs());
            }
        }

        /// <summary>
        /// Invalidates the register but keeps the reference to the set
        /// </summary>
        static public void ProjectMacrosChanged()
        {
            // Call this after macros in the already registered set are added, removed or renamed,
            // so the next read rebuilds the token list.
            _currentProjectMacroNames = null;
            if (MacrosChanged != null)
            {
                MacrosChanged(null, new EventArgs());
            }
        }
    }
}
