/*
 * Maps display names of .NET framework versions to short version strings, such as ".Net 3.5" to
 * "3.5". The static constructor fills the dictionary once, before the class is first used.
 * FrameworkVersionNames lists the display names, GetVersion turns a chosen name back into its
 * version string, and DefaultFrameworkVersion gives "2.0".
 */
using System;
using System.Collections.Generic;

namespace ZaldaRo.Core
{
    public static class FrameworkVersions
    {
        private static readonly Dictionary<String, String> _frameworkVersions;

        public const String DOT_NET_2_0 = "2.0";
        public const String DOT_NET_3_0 = "3.0";
        public const String DOT_NET_3_5 = "3.5";
        public const String DOT_NET_4_0 = "4.0";

        static FrameworkVersions()
        {
            _frameworkVersions = new Dictionary<string, string>();
            Initialise();
        }

        private static void Initialise()
        {
            _frameworkVersions.Add( ".Net 2.0", DOT_NET_2_0 );
            _frameworkVersions.Add( ".Net 3.0", DOT_NET_3_0 );
            _frameworkVersions.Add( ".Net 3.5", DOT_NET_3_5 );
            _frameworkVersions.Add(".Net 4.0", DOT_NET_4_0);
        }

        public static String[] FrameworkVersionNames
        {
            get
            {
                // Each call builds a new array, so a caller can change it without altering the
                // dictionary.
                String[] names = new String[_frameworkVersions.Keys.Count];
                _frameworkVersions.Keys.CopyTo(names, 0);
                return names;
            }
        }

        public static String GetVersion(String name)
        {
            // A name that is not one of the four keys throws KeyNotFoundException.
            return _frameworkVersions[name];
        }

        public static String DefaultFrameworkVersion
        {
            get { return DOT_NET_2_0; }
        }
    }
}
