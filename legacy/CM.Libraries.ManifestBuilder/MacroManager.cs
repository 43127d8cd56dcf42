/*
 * Expands bracketed macro tokens such as [ProductName] in text and file contents. User-defined
 * macros from the project's macro set are replaced first, using the active scheme's values. Five
 * built-in macros follow, taken from the project and the resolved project data. InsertMacros runs
 * the other way, turning literal values back into tokens. Static fields hold the project
 * registered through RegisterProjectMacros and a cached list of its macro names. Both
 * RegisterProjectMacros and ProjectMacrosChanged clear that cache and raise MacrosChanged.
 */
using ZaldaRo.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CM.Libraries.ManifestBuilder
{
    public static class MacroManager
    {
        public const string MACRO_APP_NAME = "ProductName";
        public const string MACRO_APP_VERSION = "ProductVersion";
        public const string MACRO_COMPANY_NAME = "Publisher";
        public const string MACRO_DEBUG_OR_RELEASE = "DebugOrRelease";
        public const string MACRO_PROCESSOR = "Processor";
        
        private const string MACRO_OPEN_TAG = "[";
        private const string MACRO_CLOSE_TAG = "]";

        private const string DEBUG = "Debug";
        private const string RELEASE = "Release";

        /// <summary>
        /// Built lazily once and never reset, because the built-in set is fixed.
        /// </summary>
        private static string[] _builtInMacroNames = null;

        /// <summary>
        /// Null until RegisterProjectMacros runs, and the current-project properties return empty
        /// results until then.
        /// </summary>
        private static MacroSet _currentProjectMacros = null;
        /// <summary>
        /// Rebuilt lazily on the next read after either registration or a change notice clears it.
        /// </summary>
        private static string[] _currentProjectMacroNames = null;

        /// <summary>Fires when the macro values have been changed</summary>
        public static event EventHandler MacrosChanged;

        public static string ReplaceAllMacros(string input, Project project, ResolvedProjectData projectData)
        {
            return ReplaceAllMacros(input, project, projectData, null);
        }

        public static string ReplaceAllMacros(string input, Project project
                                                , ResolvedProjectData projectData, List<string> macrosReplaced)
        {
            if (project == null)
                return input;

            input = ReplaceUserDefinedMacros(input, project, macrosReplaced);
            input = ReplaceBuiltInMacros(input, project, projectData, macrosReplaced);
            return input;
        }

        public static void ReplaceAllMacrosInFile(string sourceFilename, string targetFilename
                                                    , Project project, ResolvedProjectData projectData
                                                    , List<Tuple<string,string>> additionalReplacements)
        {
            // The whole template is read into memory before any replacement.
            StreamReader templateReader = new StreamReader(sourceFilename);
            string html = templateReader.ReadToEnd();
            templateReader.Close();

            html = MacroManager.ReplaceAllMacros(html, project, projectData);

            // Extra pairs are applied after macro expansion, in list order, as plain
            // case-sensitive replacements.
            if (additionalReplacements != null)
            {
                foreach (var replacement in additionalReplacements)
                    html = html.Replace(replacement.Item1, replacement.Item2);
            }

            // The false flag overwrites any existing target file.
            using (StreamWriter sw = new StreamWriter(targetFilename, false))
            {
                sw.Write(html);
                sw.Close();
            }
        }

        public static string ReplaceBuiltInMacros(string input, Project project, ResolvedProjectData projectData)
        {
            return ReplaceBuiltInMacros(input, project, projectData, null);
        }

        public static string ReplaceBuiltInMacros(string input, Project project
                                                , ResolvedProjectData projectData, List<string> macrosReplaced)
        {
            if (project == null)
                return input;
            
            // Product and company names may themselves contain user macros, which are expanded
            // before being inserted.
            input = ReplaceMacro(input, MACRO_APP_NAME, ReplaceUserDefinedMacros(project.GeneralInformation.ApplicationName, project), macrosReplaced);
            input = ReplaceMacro(input, MACRO_APP_VERSION, projectData.ApplicationVersion, macrosReplaced);
            input = ReplaceMacro(input, MACRO_COMPANY_NAME, ReplaceUserDefinedMacros(project.GeneralInformation.CompanyName, project), macrosReplaced);
            // The token receives the enum member's name.
            input = ReplaceMacro(input, MACRO_DEBUG_OR_RELEASE, project.Properties.DebugOrRelease.ToString(), macrosReplaced);
            input = ReplaceMacro(input, MACRO_PROCESSOR, projectData.ProcessorArchitecture, macrosReplaced);

            return input;
        }

        public static string ReplaceUserDefinedMacros(string input, Project project)
        {
            return ReplaceUserDefinedMacros(input, project, null);
        }
        
        private static string ReplaceUserDefinedMacros(string input, Project project, List<string> macrosReplaced)
        {
            if (project == null)
                return input;

            string macroValue;
            // Macros run in set order. If A comes before B and A's value is "[B]", the inserted
            // "[B]" is expanded in turn. With the order reversed it would stay as "[B]".
            foreach (Macro macro in project.MacroSet.Macros)
            {
                macroValue = macro.GetSchemeValue(project.MacroSet.ActiveSchemeName);
                input = MacroManager.ReplaceMacro(input, macro.Name, macroValue, macrosReplaced);
            }
            
            return input;
        }
        
        private static string ReplaceMacro(string input, string macro, string macroValue, List<string> macrosReplaced)
        {
            string macroStr = GetMacroString(macro);

            // A name is recorded only when its token is actually present. A user macro sharing a
            // built-in name can be recorded twice in one expansion.
            if (macrosReplaced != null)
            {
                if (input.Contains(macroStr))
                    macrosReplaced.Add(macro);
            }

            // Replaces every case-sensitive occurrence. A null value removes the token entirely.
            return input.Replace(macroStr, macroValue);
        }

        public static string InsertMacros(string input, Project project
                                            , ResolvedProjectData projectData, List<string> macrosToInsert)
        {
            if (project == null)
                return input;

            if (macrosToInsert.Contains(MACRO_APP_NAME))
                input = InsertMacro(input, MACRO_APP_NAME, ReplaceUserDefinedMacros(project.GeneralInformation.ApplicationName, project));

            if (macrosToInsert.Contains(MACRO_APP_VERSION))
                input = InsertMacro(input, MACRO_APP_VERSION, projectData.ApplicationVersion);

            if (macrosToInsert.Contains(MACRO_COMPANY_NAME))
                input = InsertMacro(input, MACRO_COMPANY_NAME, ReplaceUserDefinedMacros(project.GeneralInformation.CompanyName, project));

            if (macrosToInsert.Contains(MACRO_DEBUG_OR_RELEASE))
                input = InsertMacro(input, MACRO_DEBUG_OR_RELEASE, project.Properties.DebugOrRelease.ToString());

            if (macrosToInsert.Contains(MACRO_PROCESSOR))
                input = InsertMacro(input, MACRO_PROCESSOR, projectData.ProcessorArchitecture);

            return input;
        }

        private static string InsertMacro(string input, string macro, string macroValue)
        {
            // Empty values are skipped because String.Replace throws on an empty search string.
            if (!string.IsNullOrEmpty(macroValue))
                return input.Replace(macroValue, GetMacroString(macro));

            return input;
        }
        
        public static string GetMacroString(string macro)
        {
            return MACRO_OPEN_TAG + macro + MACRO_CLOSE_TAG;
        }

        /// <summary>
        /// Exposes the bracketed forms, in a different order from the replacement order.
        /// </summary>
        public static string[] BuiltInMacroNames
        {
            get
            {
                if (_builtInMacroNames == null)
                {
                    _builtInMacroNames = new string[]
                    {
                        GetMacroString(MACRO_COMPANY_NAME)
                        , GetMacroString(MACRO_APP_NAME)
                        , GetMacroString(MACRO_APP_VERSION)
                        , GetMacroString(MACRO_DEBUG_OR_RELEASE)
                        , GetMacroString(MACRO_PROCESSOR)
                    };
                }

                return _builtInMacroNames;
            }
        }

        public static string ActiveProjectMacroScheme
        {
            get
            {
                if (_currentProjectMacros != null)
                    return _currentProjectMacros.ActiveSchemeName;

                return string.Empty;
            }
        }

        public static IList<MacroScheme> CurrentProjectMacroSchemes
        {
            get
            {
                if (_currentProjectMacros != null)
                    return _currentProjectMacros.Schemes;

                // A fresh empty list is returned on each call and is not stored.
                return new List<MacroScheme>();
            }
        }

        public static string[] CurrentProjectMacroNames
        {
            get
            {
                if (_currentProjectMacroNames == null)
                {
                    if (_currentProjectMacros != null)
                    {
                        // A snapshot of the registered set's names. It goes stale if macros change
                        // until ProjectMacrosChanged is called.
                        _currentProjectMacroNames = new string[_currentProjectMacros.Macros.Count];
                        for (int i = 0; i < _currentProjectMacros.Macros.Count; i++)
                            _currentProjectMacroNames[i] = GetMacroString(_currentProjectMacros.Macros[i].Name);
                    }
                    else
                        _currentProjectMacroNames = new string[] { };
                }

                return _currentProjectMacroNames;
            }
        }

        /// <summary>
        /// Only backslash-delimited, case-sensitive segments are replaced. For example,
        /// "bin\Debug\x86" becomes "bin\[DebugOrRelease]\x86" and "bin\Release" becomes
        /// "bin\[DebugOrRelease]". A bare "Debug" or "bin\debug" is left alone.
        /// </summary>
        public static string InsertDbgMacro(string text)
        {
            text = text.Replace("\\Debug\\", "\\" + GetMacroString(MACRO_DEBUG_OR_RELEASE) + "\\");
            if (text.EndsWith("\\Debug"))
                text = text.Substring(0, text.Length - DEBUG.Length) + GetMacroString(MACRO_DEBUG_OR_RELEASE);

            text = text.Replace("\\Release\\", "\\" + GetMacroString(MACRO_DEBUG_OR_RELEASE) + "\\");
            if (text.EndsWith("\\Release"))
                text = text.Substring(0, text.Length - RELEASE.Length) + GetMacroString(MACRO_DEBUG_OR_RELEASE);

            return text;
        }
        
        public static void RegisterProjectMacros(Project project)
        {
            // Clearing the cache before swapping sets makes the next read rebuild from the new
            // project.
            _currentProjectMacroNames = null;

            _currentProjectMacros = project.MacroSet;

            // Handlers receive a null sender because the class is static.
            if (MacroManager.MacrosChanged != null)
                MacroManager.MacrosChanged(null, new EventArgs());
        }

        public static void ProjectMacrosChanged()
        {
            // Cache is now bad
            _currentProjectMacroNames = null;

            if (MacroManager.MacrosChanged != null)
                MacroManager.MacrosChanged(null, new EventArgs());
        }
    }
}
