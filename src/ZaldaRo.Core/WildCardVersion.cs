/*
 * Holds a four-part version number in which any part may be the wildcard "*", stored as a negative
 * integer. The string properties convert between text and integers: a negative part prints as "*",
 * and text that does not parse is stored as -1. ToString joins the four string forms with dots.
 * FromString splits text on dots and assigns up to four parts in order.
 */
using System;

namespace ZaldaRo.Core
{
    public class WildCardVersion
    {
        private const char SEP_CHAR = '.';

        private Int32 _majorVersion;
        private Int32 _minorVersion;
        private Int32 _buildNo;
        private Int32 _revision;

        /// <summary>
        /// Copies the four parts of a System.Version. An undefined Build or Revision there is -1,
        /// which then reads back as "*".
        /// </summary>
        public WildCardVersion(Version source)
            : this(source.Major,source.Minor,source.Build,source.Revision )
        {
        }

        public WildCardVersion()
            : this( 1, 0, 0, 0 )
        {
        }

        public WildCardVersion( int major, int minor, int build, int revision )
        {
            _majorVersion = major;
            _minorVersion = minor;
            _buildNo = build;
            _revision = revision;
        }

        /// <summary>
        /// Fields start at 0 here, so parts missing from the text stay 0. For example, "2.5" gives
        /// 2.5.0.0.
        /// </summary>
        public WildCardVersion( string version )
        {
            FromString( version );
        }

        public Int32 MajorVersion
        {
            get { return _majorVersion; }
            set { _majorVersion = value; }
        }

        public Int32 MinorVersion
        {
            get { return _minorVersion; }
            set { _minorVersion = value; }
        }

        public Int32 BuildNo
        {
            get { return _buildNo; }
            set { _buildNo = value; }
        }

        public Int32 Revision
        {
            get { return _revision; }
            set { _revision = value; }
        }

        public String MajorVersionString
        {
            get{ return Convert(_majorVersion); }
            set{ _majorVersion = Convert(value); }
        }

        public String MinorVersionString
        {
            get{ return Convert(_minorVersion); }
            set{ _minorVersion = Convert(value); }
        }

        public String BuildNoString
        {
            get{ return Convert(_buildNo); }
            set{ _buildNo = Convert(value); }
        }

        public String RevisionString
        {
            get{ return Convert(_revision); }
            set{ _revision = Convert(value); }
        }

        private String Convert(Int32 version)
        {
            // Zero counts as a real part. Only negative values print as "*".
            if ( version >= 0 )
            {
                return version.ToString();
            }

            return "*";
        }

        private Int32 Convert(String version)
        {
            try
            {
                // Any parse failure, including "*", empty text or overflow, is caught and stored
                // as -1. A null string gives 0 from Convert.ToInt32, not -1.
                return System.Convert.ToInt32(version);
            }
            catch
            {
                return -1;
            }
        }

        public override string ToString()
        {
            return string.Format("{0}{4}{1}{4}{2}{4}{3}"
                                 , MajorVersionString, MinorVersionString, BuildNoString, RevisionString
                                 , SEP_CHAR);
        }

        public void FromString(String version)
        {
            // Split always returns at least one element, so the first part is always set, and
            // parts beyond four are ignored. On an existing instance, parts absent from the text
            // keep their old values. For example, "3.*" sets 3 and -1 and leaves build and
            // revision unchanged.
            String[] parts = version.Split(SEP_CHAR);

            if (parts.Length >= 1)
            {
                MajorVersionString = parts[0];
            }

            if (parts.Length >= 2)
            {
                MinorVersionString = parts[1];
            }

            if (parts.Length >= 3)
            {
                BuildNoString = parts[2];
            }

            if (parts.Length >= 4)
            {
                RevisionString = parts[3];
            }
        }


    }
}
