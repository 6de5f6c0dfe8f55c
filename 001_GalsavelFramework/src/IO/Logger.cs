using System;
using System.IO;

namespace Galsavel.Framework.IO
{
    /// <summary>
    /// Writes log lines to a StreamWriter. Lines of a LogType are prefixed with the type; with
    /// filterDuplicateWarnings, a warning equal to the one just logged is dropped. A write that
    /// fails because the writer was closed reopens it once and retries.
    /// </summary>
    public class Logger : IDisposable
    {
        protected StreamWriter logWriter;
        bool autoFlush;
        bool filterDuplicateWarnings;
        string lastWarning;

        protected Logger() { }

        public Logger(StreamWriter writer, bool autoFlush, bool filterDuplicateWarnings)
        {
            this.logWriter = writer;
            this.autoFlush = autoFlush;
            this.filterDuplicateWarnings = filterDuplicateWarnings;
            logWriter.AutoFlush = autoFlush;
        }

        public bool AutoFlush
        {
            get { return autoFlush; }
        }

        public void WriteLine(LogType type, string message)
        {
            if (type == LogType.Warning)
            {
                if (filterDuplicateWarnings && message == lastWarning)
                    return;
                lastWarning = message;
            }

            WriteLine(type.ToString() + ": " + message);
        }

        public virtual void WriteLine(string line)
        {
            try
            {
                logWriter.WriteLine(line);
            }
            catch (ObjectDisposedException)
            {
                Reopen();
                logWriter.WriteLine(line);
            }
        }

        protected virtual void Reopen()
        {
        }

        public virtual void Dispose()
        {
            if (logWriter != null)
                logWriter.Dispose();
        }
    }
}
