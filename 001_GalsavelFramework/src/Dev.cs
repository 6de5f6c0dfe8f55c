/*
 * Fans developer log lines out to every registered Logger. One lock on the listener list guards
 * registration, removal and writing, so a line is never sent while the list is being changed.
 * Registering the same logger twice has no effect, so it receives each line once.
 */
using System;
using System.Collections.Generic;
using Galsavel.Framework.IO;

namespace Galsavel.Framework
{
    /// <summary>
    /// Developer log: every line goes to each registered Logger.
    /// </summary>
    public static class Dev
    {
        static List<Logger> listeners = new List<Logger>();

        public static void RegisterListener(Logger logger)
        {
            lock (listeners)
            {
                if (!listeners.Contains(logger))
                    listeners.Add(logger);
            }
        }

        public static void UnregisterListener(Logger logger)
        {
            lock (listeners)
                listeners.Remove(logger);
        }

        public static void WriteLine(LogType type, string message)
        {
            lock (listeners)
            {
                // Loggers run in registration order while the lock is held, so a slow logger
                // delays every other writer.
                foreach (var logger in listeners)
                    logger.WriteLine(type, message);
            }
        }

        public static void WriteLine(LogType type, string format, params object[] args)
        {
            // String.Format uses the current culture and throws when the format and args do not
            // match.
            WriteLine(type, String.Format(format, args));
        }
    }
}
