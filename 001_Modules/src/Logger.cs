/*
 * Writes one log line per call through RzLogger, prefixed with its level.
 */
using Ixtelin.Synapse3.Logging;

namespace Logging
{
    /// <summary>
    /// Levelled log lines written through RzLogger; args fill the message's {0}-style placeholders.
    /// </summary>
    public static class Logger
    {
        public static void Error(string message, params object[] args)
        {
            Write("ERROR", message, args);
        }

        public static void Warn(string message, params object[] args)
        {
            Write("WARN", message, args);
        }

        public static void Info(string message, params object[] args)
        {
            Write("INFO", message, args);
        }

        public static void Debug(string message, params object[] args)
        {
            Write("DEBUG", message, args);
        }

        private static void Write(string level, string message, object[] args)
        {
            // string.Format runs only when args are given. Warn("x {0}", 5) writes "WARN: x 5",
            // and Info("a {b}") writes the text unchanged, but Info("a {b}", 1) throws
            // FormatException.
            RzLogger.WriteLine(level + ": " + (args.Length > 0 ? string.Format(message, args) : message));
        }
    }
}
