using System;
using System.IO;

namespace ZaldaRo.Core
{
    /// <summary>
    /// Appends an exception, with the time and a message, to a log file.
    /// </summary>
    public static class ExceptionDump
    {
        public static void Dump(Exception ex, string message, string filename)
        {
            File.AppendAllText(filename, string.Format("{0:u} {1}{2}{3}{2}{2}",
                DateTime.Now, message, Environment.NewLine, ex));
        }
    }
}
