/*
 * Expands and reverses bracketed macro tokens such as [ProductName] in text and files.
 * User-defined macros from the project's MacroSet, valued by its active scheme, are replaced
 * before the five built-in ones, so a user macro with a built-in name takes precedence, and
 * built-in tokens inside user macro values still get expanded. InsertMacros and InsertDbgMacro run
 * the other way, turning literal values back into tokens. Static state caches the registered
 * project's macro set and bracketed name lists; RegisterProjectMacros and ProjectMacrosChanged
 * clear the name cache and raise MacrosChanged.
 */
using ZaldaRo.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZaldaRo.ManifestBuilder;

public static class MacroManager
{
    /// <summary>
    /// Built-in macro names are stored without brackets; GetMacroString wraps them when searching.
    /// </summary>
    public const string MACRO_APP_NAME = "ProductName";
    public const string MACRO_APP_VERSION = "ProductVersion";
    public const string MACRO_COMPANY_NAME = "Publisher";
    public const string MACRO_DEBUG_OR_RELEASE = "DebugOrRelease";
    public const string MACRO_PROCESSOR = "Processor";

    private const string MACRO_OPEN_TAG = "[";
    private const string MACRO_CLOSE_TAG = "]";

    /// <summary>
    /// Lazily filled caches of bracketed names; the project list is reset to null whenever macros
    /// change.
    /// </summary>
    private static string[] _builtInMacroNames;
    private static string[] _currentProjectMacroNames;

    private static MacroSet _currentProjectMacros;

    public static event EventHandler MacrosChanged;

    public static string ReplaceAllMacros(string input, Project project,
        ResolvedProjectData projectData)
    {
        return ReplaceAllMacros(input, project, projectData, null);
    }

    /// <summary>
    /// macrosReplaced, when given, receives the bare name of each macro whose token was present
    /// when it was replaced; it is only appended to, never cleared.
    /// </summary>
    public static string ReplaceAllMacros(string input, Project project,
        ResolvedProjectData projectData, List<string> macrosReplaced)
    {
        // A null project leaves the text untouched, built-in macros included.
        if (project == null) return input;

        input = ReplaceUserDefinedMacros(input, project, macrosReplaced);
        input = ReplaceBuiltInMacros(input, project, projectData, macrosReplaced);

        return input;
    }

    /// <summary>
    /// Reads the whole template, expands macros, applies the literal pairs in list order, then
    /// overwrites the target file. Each pair is a plain substring replace, so an Item1 of the form
    /// [Name] acts like one more macro.
    /// </summary>
    public static void ReplaceAllMacrosInFile(string sourceFilename, string targetFilename,
        Project project, ResolvedProjectData projectData, List<Tuple<string, string>> additionalReplacements)
    {
        StreamReader reader = new StreamReader(sourceFilename);
        string input = reader.ReadToEnd();
        reader.Close();

        input = ReplaceAllMacros(input, project, projectData);

        if (additionalReplacements != null)
        {
            foreach (var replacement in additionalReplacements)
            {
                input = input.Replace(replacement.Item1, replacement.Item2);
            }
        }

        using (StreamWriter writer = new StreamWriter(targetFilename, false))
        {
            writer.Write(input);
            writer.Close();
        }
    }

    public static string ReplaceBuiltInMacros(string input, Project project,
        ResolvedProjectData projectData)
    {
        return ReplaceBuiltInMacros(input, project, projectData, null);
    }

    public static string ReplaceBuiltInMacros(string input, Project project,
        ResolvedProjectData projectData, List<string> macrosReplaced)
    {
        if (project == null) return input;

        // The application and company names may themselves contain user macros, which are expanded
        // before insertion. projectData is dereferenced here, so it must be non-null whenever
        // project is.
        input = ReplaceMacro(input, MACRO_APP_NAME,
            ReplaceUserDefinedMacros(project.GeneralInformation.ApplicationName, project),
            macrosReplaced);
        input = ReplaceMacro(input, MACRO_APP_VERSION, projectData.ApplicationVersion,
            macrosReplaced);
        input = ReplaceMacro(input, MACRO_COMPANY_NAME,
            ReplaceUserDefinedMacros(project.GeneralInformation.CompanyName, project),
            macrosReplaced);
        input = ReplaceMacro(input, MACRO_DEBUG_OR_RELEASE, project.Properties.DebugOrRelease.ToString(),
            macrosReplaced);
        input = ReplaceMacro(input, MACRO_PROCESSOR, projectData.ProcessorArchitecture,
            macrosReplaced);

        return input;
    }

    public static string ReplaceUserDefinedMacros(string input, Project project)
    {
        return MacroManager.ReplaceUserDefinedMacros(input, project, null);
    }

    private static string ReplaceUserDefinedMacros(string input, Project project, List<string> macrosReplaced)
    {
        if (project == null) return input;

        foreach (Macro macro in project.MacroSet.Macros)
        {
            // Values come from the currently active scheme, so switching schemes changes every
            // expansion. Macros apply in list order: a value containing a later macro's token gets
            // expanded, one containing an earlier macro's token does not.
            string macroValue = macro.GetSchemeValue(project.MacroSet.ActiveSchemeName);
            input = ReplaceMacro(input, macro.Name, macroValue, macrosReplaced);
        }

        return input;
    }

    private static string ReplaceMacro(string input, string macro, string macroValue, List<string> macrosReplaced)
    {
        // Example: macro Publisher becomes [Publisher], and every occurrence is replaced; matching
        // is exact and case-sensitive.
        string macroToFind = GetMacroString(macro);

        if (macrosReplaced != null && input.Contains(macroToFind))
        {
            macrosReplaced.Add(macro);
        }

        return input.Replace(macroToFind, macroValue);
    }

    /// <summary>
    /// Reverse of the built-in expansion: each requested name, given without brackets, has its
    /// current value replaced by its token. Example: with application name Acme,
    /// C:\Out\Acme\setup.exe becomes C:\Out\[ProductName]\setup.exe. Every occurrence of the value
    /// is replaced, including ones inside unrelated words.
    /// </summary>
    public static string InsertMacros(string input, Project project,
        ResolvedProjectData projectData, List<string> macrosToInsert)
    {
        if (project == null) return input;

        if (macrosToInsert.Contains(MACRO_APP_NAME))
        {
            input = InsertMacro(input, MACRO_APP_NAME, ReplaceUserDefinedMacros(project.GeneralInformation.ApplicationName, project));
        }
        if (macrosToInsert.Contains(MACRO_APP_VERSION))
        {
            input = InsertMacro(input, MACRO_APP_VERSION, projectData.ApplicationVersion);
        }
        if (macrosToInsert.Contains(MACRO_COMPANY_NAME))
        {
            input = InsertMacro(input, MACRO_COMPANY_NAME, ReplaceUserDefinedMacros(project.GeneralInformation.CompanyName, project));
        }
        if (macrosToInsert.Contains(MACRO_DEBUG_OR_RELEASE))
        {
            input = InsertMacro(input, MACRO_DEBUG_OR_RELEASE, project.Properties.DebugOrRelease.ToString());
        }
        if (macrosToInsert.Contains(MACRO_PROCESSOR))
        {
            input = InsertMacro(input, MACRO_PROCESSOR, projectData.ProcessorArchitecture);
        }

        return input;
    }

    private static string InsertMacro(string input, string macro, string macroValue)
    {
        // Empty values are skipped because String.Replace rejects an empty search string.
        if (!String.IsNullOrEmpty(macroValue))
        {
            return input.Replace(macroValue, GetMacroString(macro));
        }
        return input;
    }

    // takes a token and returns the macro-type string.
    // Example: Publisher -> [Publisher]

    public static string GetMacroString(string macro)
    {
        return MACRO_OPEN_TAG + macro + MACRO_CLOSE_TAG;
    }

    public static string[] BuiltInMacroNames
    {
        get
        {
            // Built once and the same array returned afterwards; entries are bracketed, e.g.
            // [Publisher].
            if (_builtInMacroNames == null)
            {
                _builtInMacroNames = new string[]
                {
                    MacroManager.GetMacroString(MACRO_COMPANY_NAME),
                    MacroManager.GetMacroString(MACRO_APP_NAME),
                    MacroManager.GetMacroString(MACRO_APP_VERSION),
                    MacroManager.GetMacroString(MACRO_DEBUG_OR_RELEASE),
                    MacroManager.GetMacroString(MACRO_PROCESSOR)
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
            {
                return _currentProjectMacros.ActiveSchemeName;
            }
            return String.Empty;
        }
    }

    public static IList<MacroScheme> CurrentProjectMacroSchemes
    {
        get
        {
            if (_currentProjectMacros != null)
            {
                return _currentProjectMacros.Schemes;
            }
            // Without a registered project a new empty list is returned on each call, so changes
            // to it are not kept.
            return new List<MacroScheme>();
        }
    }

    public static string[] CurrentProjectMacroNames
    {
        get
        {
            // Cached until RegisterProjectMacros or ProjectMacrosChanged resets it; an empty array
            // cached before registration is discarded by that reset. Changing the macro set
            // without calling ProjectMacrosChanged leaves the cached names as they were.
            if (_currentProjectMacroNames == null)
            {
                if (_currentProjectMacros != null)
                {
                    _currentProjectMacroNames = new string[_currentProjectMacros.Macros.Count];
                    for (int i = 0; i < _currentProjectMacros.Macros.Count; i++)
                    {
                        _currentProjectMacroNames[i] = MacroManager.GetMacroString(_currentProjectMacros.Macros[i].Name);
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

    private const string DEBUG = "Debug";
    private const string RELEASE = "Release";

    /// <summary>
    /// Replaces a whole Debug or Release path segment with [DebugOrRelease], both inside the path
    /// and at its end. Example: C:\src\bin\Release\app.exe becomes
    /// C:\src\bin\[DebugOrRelease]\app.exe, and C:\src\bin\Debug becomes
    /// C:\src\bin\[DebugOrRelease]. Matching is case-sensitive, and a segment such as Debug2 is
    /// left alone.
    /// </summary>
    public static string InsertDbgMacro(string text)
    {
        text = text.Replace("\\" + DEBUG + "\\", "\\" + GetMacroString(MACRO_DEBUG_OR_RELEASE) + "\\");
        if (text.EndsWith("\\" + DEBUG))
        {
            // Only the final segment name is cut off; the preceding backslash stays.
            text = text.Substring(0, text.Length - DEBUG.Length) + GetMacroString(MACRO_DEBUG_OR_RELEASE);
        }

        text = text.Replace("\\" + RELEASE + "\\", "\\" + GetMacroString(MACRO_DEBUG_OR_RELEASE) + "\\");
        if (text.EndsWith("\\" + RELEASE))
        {
            text = text.Substring(0, text.Length - RELEASE.Length) + GetMacroString(MACRO_DEBUG_OR_RELEASE);
        }

        return text;
    }

    /// <summary>
    /// Handlers receive a null sender and empty EventArgs.
    /// </summary>
    public static void RegisterProjectMacros(Project project)
    {
        _currentProjectMacroNames = null; // wipe on change

        _currentProjectMacros = project.MacroSet;

        if (MacrosChanged != null)
        {
            MacrosChanged(null, new EventArgs());
        }
    }

    public static void ProjectMacrosChanged()
    {
        _currentProjectMacroNames = null; // wipe on change

        if (MacrosChanged != null)
        {
            MacrosChanged(null, new EventArgs());
        }
    }
}
