/*
 * Maps Windows release display names to version strings, filling a per-instance dictionary in the
 * constructor. Besides named releases, it holds two special entries: "< Not specified >" maps to
 * an empty version and "< Other >" maps to OTHER_VERSION. WindowsVersionNames returns the display
 * names, and GetVersion maps a chosen name back to its version string.
 */
using System;
using System.Collections.Generic;

namespace ZaldaRo.Core
{
    // based on offical naming release site -
    // http://support.microsoft.com/kb/231516
    // http://msdn.microsoft.com/en-us/library/system.environment.osversion.aspx
    public class WindowsVersions
    {
        public const String OTHER_VERSION = "custom";

        private readonly Dictionary<String, String> _windowsVersions = new Dictionary<string, string>();

        public WindowsVersions()
        {
            Initialise();
        }

        private void Initialise()
        {
            // Keys must be unique, because Add throws on a duplicate. The listing order of
            // WindowsVersionNames follows dictionary enumeration, which Dictionary does not
            // guarantee to match this order.
            _windowsVersions.Add("< Not specified >", "");
            _windowsVersions.Add("< Other >",OTHER_VERSION);
            _windowsVersions.Add("Windows 7", "6.1.0.0");
            _windowsVersions.Add("Windows Vista", "6.0.0.0");
            _windowsVersions.Add("Windows XP", "5.1.2600.0");
            _windowsVersions.Add("Windows 2000", "5.0.0.0");
            _windowsVersions.Add("Windows 98 (2nd Edition)", "4.10.0.0");
        }

        public String[] WindowsVersionNames
        {
            get
            {
                String[] names = new String[_windowsVersions.Keys.Count];
                _windowsVersions.Keys.CopyTo(names, 0);
                return names;
            }
        }

        public String GetVersion(String name)
        {
            // A name not among these keys throws KeyNotFoundException.
            return _windowsVersions[name];
        }
    }
}
