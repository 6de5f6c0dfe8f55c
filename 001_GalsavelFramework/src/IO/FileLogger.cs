/*
 * Logs to a file through a StreamWriter, which by default auto-flushes, filters duplicate warnings
 * and overwrites the file. Reopen disposes the current writer, ignoring any error, then reopens
 * the same path in append mode so earlier output is kept.
 */
using System.IO;

namespace Galsavel.Framework.IO
{
    /// <summary>
    /// A Logger that writes to a file.
    /// </summary>
    public class FileLogger : Logger
    {
        string file;
        public FileLogger(string file) : this(file, true, true, false) {}
        public FileLogger(string file, bool autoFlush, bool filterDuplicateWarnings, bool append) : base(new StreamWriter(file, append), autoFlush, filterDuplicateWarnings)
        {
            this.file = file;
        }

        protected override void Reopen()
        {
            try
            {
                logWriter.Dispose();
            }
            catch { }

            logWriter = new StreamWriter(file, true);
            // A new writer starts with its own AutoFlush setting, so the logger's setting is
            // copied onto it.
            logWriter.AutoFlush = AutoFlush;
        }
    }
}
