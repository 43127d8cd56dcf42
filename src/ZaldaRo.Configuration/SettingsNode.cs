using System;
using System.Xml;
using ZaldaRo.Core;
using System.IO;

namespace ZaldaRo.Configuration
{
	/// <summary>
	/// An abstract class to provide a basic framework for loading and saving
	/// settings from / to an xml settings file.
	/// </summary>
	public abstract class SettingsNode
	{ 
		private SettingsFile _settingsFile;

		/// <summary>
		/// The name of the root node within the xml file.
		/// </summary>
		public abstract string NodeName
		{ 
			get;
		}

		/// <summary>
		/// Loads the settings from settingsNode.  To be  implemented by the subclass.
		/// </summary>
		/// <param name="settingsNode"></param>
		public abstract void Load(XmlElement settingsNode);

		/// <summary>
		/// Saves the settings to settingsNode.  To be  implemented by the subclass.
		/// </summary>
		/// <param name="settingsNode"></param>
		public abstract void Save(XmlElement settingsNode);

		/// <summary>
		/// Validates the settings within this node.  Implement the methods used to 
		/// validate settings within.
		/// </summary>
		/// <param name="errors"></param>
		public abstract void Validate(ValidationErrorCollection errors);

		protected SettingsNode(SettingsFile settingsFile)
		{
			_settingsFile = settingsFile;
		}

		protected SettingsFile SettingsFile
		{
			get 
			{
				return _settingsFile;
			}
		}

		/// <summary>
		/// Loads a value from sourceElement with the matching attribute name.
		/// Returns an empty string if not set or attribute isn't found.
		/// </summary>
		/// <param name="sourceElement"></param>
		/// <param name="attributeName"></param>
		/// <returns></returns>
		protected string LoadString(XmlElement sourceElement, string attributeName)
		{
			// GetAttribute gives an empty string, not null, when the attribute is absent.
			return sourceElement.GetAttribute(attributeName);
		}

		/// <summary>
		/// Loads a value from sourceElement with the matching attribute name.
		/// Returns defaultValue if not set or attribute isn't found.
		/// </summary>
		/// <param name="sourceElement"></param>
		/// <param name="attributeName"></param>
		/// <returns></returns>
		protected string LoadString(XmlElement sourceElement, string attributeName, string defaultValue)
		{
			bool ignoredDefaultUsed;
			return LoadString(sourceElement, attributeName, defaultValue, out  ignoredDefaultUsed);
		}

		/// <summary>
		/// Loads a value from sourceElement with the matching attribute name.
		/// Returns defaultValue if not set or attribute isn't found or if 
		/// defaultUsed will be set to true if the value could not be found in the
		/// sourceElement.
		/// </summary>
		/// <param name="sourceElement"></param>
		/// <param name="attributeName"></param>
		/// <returns></returns>
		protected string LoadString(XmlElement sourceElement, string attributeName, string defaultValue, out bool defaultUsed)
		{
			string retVal = sourceElement.GetAttribute(attributeName);

			// An attribute present but empty is treated the same as a missing one.
			if (string.IsNullOrEmpty(retVal))
			{
				defaultUsed = true;
				return defaultValue;
			}
			
			defaultUsed = false;
			return retVal;
		}

		/// <summary>
		/// Loads a boolean value from sourceElement with the matching attribute 
		/// name.  Returns defaultValue if not set or attribute isn't found.
		/// </summary>
		/// <param name="sourceElement"></param>
		/// <param name="attributeName"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		protected bool LoadBoolean(XmlElement sourceElement, string attributeName, bool defaultValue)
		{
			bool ignoredDefaultUsed;
			return LoadBoolean(sourceElement, attributeName, defaultValue, out ignoredDefaultUsed);
		}

		/// <summary>
		/// Loads a boolean value from sourceElement with the matching attribute 
		/// name.  Returns defaultValue if not set or attribute isn't found
		/// and defaultUsed will be set to true if the value could not be found in the
		/// sourceElement.
		/// </summary>
		/// <param name="sourceElement"></param>
		/// <param name="attributeName"></param>
		/// <returns></returns>
		protected bool LoadBoolean(XmlElement sourceElement, string attributeName, bool defaultValue, out bool defaultUsed)
		{
			// An absent attribute gives "", which Convert.ToBoolean rejects, so the default is
			// used. Only "true" or "false" in any case, with surrounding spaces, parse; "1", "yes"
			// and the like fall back to the default.
			string value = sourceElement.GetAttribute(attributeName);
			try
			{
				defaultUsed = false;
				return Convert.ToBoolean(value);
			}
			catch
			{
				defaultUsed = true;
				return defaultValue;
			}
		}

		/// <summary>
		/// Loads an integer value from sourceElement with the matching attribute 
		/// name.  Returns defaultValue if not set or attribute isn't found.
		/// </summary>
		/// <param name="sourceElement"></param>
		/// <param name="attributeName"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		protected int LoadInteger(XmlElement sourceElement, string attributeName, int defaultValue)
		{
			bool ignoredDefaultUsed;
			return LoadInteger(sourceElement, attributeName, defaultValue, out ignoredDefaultUsed);
		}

		/// <summary>
		/// Loads an integer value from sourceElement with the matching attribute 
		/// name.  Returns defaultValue if not set or attribute isn't found and
		/// defaultUsed will be set true if the value could not be found in the sourceElement.
		/// </summary>
		/// <param name="sourceElement"></param>
		/// <param name="attributeName"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		protected int LoadInteger(XmlElement sourceElement, string attributeName, int defaultValue, out bool defaultUsed)
		{
			// Empty, non-numeric and out of range values such as "3000000000" all throw inside
			// Convert.ToInt32 and give the default.
			string value = sourceElement.GetAttribute(attributeName);
			try
			{
				defaultUsed = false;
				return Convert.ToInt32(value);
			}
			catch
			{
				defaultUsed = true;
				return defaultValue;
			}
		}

		/// <summary>
		/// Loads an enumerated type value from sourceElement with the matching attribute name.
		/// Returns defaultValue if not set or attribute isn't found.
		/// </summary>
		/// <param name="sourceElement"></param>
		/// <param name="attributeName"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		protected T_Enum LoadEnum<T_Enum>(XmlElement sourceElement, string attributeName, T_Enum defaultValue)
		{
			bool ignoredDefaultUsed;
			return LoadEnum(sourceElement, attributeName, defaultValue, out ignoredDefaultUsed);
		}

		/// <summary>
		/// Loads an enumerated type value from sourceElement with the matching attribute name.
		/// Returns defaultValue if not set or attribute isn't found and defaultUsed will be set 
		/// true if the value could not be found in the sourceElement.
		/// </summary>
		/// <param name="sourceElement"></param>
		/// <param name="attributeName"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		protected T_Enum LoadEnum<T_Enum>(XmlElement sourceElement, string attributeName, T_Enum defaultValue, out bool defaultUsed)
		{
			// Parsing ignores case and also accepts numeric text, so "7" loads even when no member
			// has that value; an empty or unknown name gives the default.
			string value = sourceElement.GetAttribute(attributeName);
			try
			{
				defaultUsed = false;
				return (T_Enum)Enum.Parse(typeof(T_Enum), value, true);
			}
			catch
			{
				defaultUsed = true;
				return defaultValue;
			}
		}

		/// <summary>
		/// Loads a path value detecting and applying explicit_path or relative_path
		/// properties.  Returns an empty string if not set.
		/// </summary>
		/// <param name="sourceElement"></param>
		/// <param name="attributeName"></param>
		/// <returns></returns>
		protected virtual string LoadPath(XmlElement sourceElement, string attributeName)
		{
            // A relative attribute wins over an explicit one when both exist. With neither, the
            // result is "".
            if (sourceElement.HasAttribute(attributeName + RELATIVE_PATH_ATTRIBUTE_EXT))
            {
                string relativePath = LoadString(sourceElement, attributeName + RELATIVE_PATH_ATTRIBUTE_EXT);
                return ResolveRelativePath(relativePath);
            }
            else
            {
                return LoadString(sourceElement, attributeName + EXPLICIT_PATH_ATTRIBUTE_EXT, "");
            }
        }

		/// <summary>
		/// Sets the targetElement's attribute to value.
		/// </summary>
		/// <param name="targetElement"></param>
		/// <param name="attributeName"></param>
		/// <param name="value"></param>
		protected void SaveString(XmlElement targetElement, string attributeName, string value)
		{
			targetElement.SetAttribute(attributeName, value);
		}

		/// <summary>
		/// Sets the targetElement's attribute to the string value of value.
		/// </summary>
		/// <param name="targetElement"></param>
		/// <param name="attributeName"></param>
		/// <param name="value"></param>
		protected void SaveValue(XmlElement targetElement, string attributeName, object value)
		{
			SaveString(targetElement, attributeName, value.ToString() );
		}

		/// <summary>
		/// Saves the value to an explicit_path or relative_path attribute depending
		/// on the UseRelativePaths setting of the SettingsFile this node belongs to.
		/// </summary>
		/// <param name="targetElement"></param>
		/// <param name="attributeName"></param>
		/// <param name="fullPath"></param>
		protected void SavePath(XmlElement targetElement, string attributeName, string fullPath)
		{
			// Only one of the two attributes is written, chosen by the owning file's setting, not
			// by which one was loaded.
			if (_settingsFile.UseRelativePaths)
			{
				SaveString(targetElement, attributeName + RELATIVE_PATH_ATTRIBUTE_EXT, GetRelativePath(fullPath));
			}
			else
			{
				SaveString(targetElement, attributeName + EXPLICIT_PATH_ATTRIBUTE_EXT, fullPath);
			}
		}

		private const string EXPLICIT_PATH_ATTRIBUTE_EXT = "_explicit";
		private const string RELATIVE_PATH_ATTRIBUTE_EXT = "_relative";

        /// <summary>
        /// Assumes a save is in progress so SaveFilename is set. Example: saving to C:\a\b\cfg.xml
        /// with C:\a\b\x\f.txt gives ".\x\f.txt".
        /// </summary>
        private string GetRelativePath(string fullPath)
        {
			
			string basePath = Path.GetDirectoryName( Path.GetFullPath(_settingsFile.SaveFilename) );
			
			basePath = basePath.TrimEnd(Path.DirectorySeparatorChar);

			if (fullPath.StartsWith(basePath + Path.DirectorySeparatorChar))
				return "." + fullPath.Substring(basePath.Length);

			// Paths must share their first two segments, the root and first folder, to be made
			// relative; otherwise the full path is kept.
			string[] fileBits = fullPath.Split(Path.DirectorySeparatorChar);
			string[] dirBits = basePath.Split(Path.DirectorySeparatorChar);
			if (fileBits.Length  < 2 || dirBits.Length <2 || fileBits[0] != dirBits[0] || fileBits[1] != dirBits[1])
				return fullPath;

			// Example: base C:\a\b and file C:\a\c\f.txt differ at index 2, so one step back gives
			// ".\..\c\f.txt".
			for (int i=0; i < fileBits.Length && i < dirBits.Length;i++)
			{
				if (fileBits[i] != dirBits[i])
				{
					//rip off each unique directory with a ..
					int stepsBack = dirBits.Length - i;
					string newRelativePath = ".";
					for (int j=0; j < stepsBack;j++)
					{
						newRelativePath += Path.DirectorySeparatorChar + "..";
					}
					for (int j=i; j < fileBits.Length;j++)
					{
						newRelativePath += Path.DirectorySeparatorChar + fileBits[j];
					}
					return newRelativePath;
				}
			}
			// Reached when one path is a prefix of the other, e.g. the file lies in a parent
			// folder, so the full path is kept.
			return fullPath;
        }

        private string ResolveRelativePath(string relativeFileName)
        {
            // Only paths starting with "." are resolved; anything else is returned as written.
            if (!relativeFileName.StartsWith("."))
                return relativeFileName;

            // GetFullPath resolves against the process-wide current directory, so it is switched
            // to the settings file's folder and always restored. Other threads see the changed
            // directory during this call.
            string originalCurrentDir = Directory.GetCurrentDirectory();

            try
            {
                Directory.SetCurrentDirectory(Path.GetDirectoryName(_settingsFile.Filename));
                return Path.GetFullPath(relativeFileName);
            }
            catch
            {
                // Any failure, such as an invalid directory, returns the stored text unchanged.
                return relativeFileName;
            }
            finally
            {
                Directory.SetCurrentDirectory(originalCurrentDir);
            }
        }    
	}
}
