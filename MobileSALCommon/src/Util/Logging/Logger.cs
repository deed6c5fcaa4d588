/*
 * Writes one line to standard error for each call. Each public method passes its level name to
 * Write, which formats the text, adds any exception's type and message, and folds newlines into
 * spaces.
 */
using System;

namespace Mobile.Util.Common.Logging
{
    /// <summary>
    /// Writes one line per call, level and formatted text, to standard error.
    /// </summary>
    public class Logger
    {
        public static Logger Instance { get; } = new Logger();

        public void Debug(string format, params object[] args)
        {
            Write("DEBUG", null, format, args);
        }

        public void Info(string format, params object[] args)
        {
            Write("INFO", null, format, args);
        }

        public void Warn(string format, params object[] args)
        {
            Write("WARN", null, format, args);
        }

        public void Error(string format, params object[] args)
        {
            Write("ERROR", null, format, args);
        }

        public void Error(Exception ex, string format, params object[] args)
        {
            Write("ERROR", ex, format, args);
        }

        private void Write(string level, Exception ex, string format, object[] args)
        {
            string text;
            try
            {
                // With no arguments the format is printed as given, so braces in a plain message
                // cannot throw: Info("a {b}") prints "INFO a {b}".
                text = args == null || args.Length == 0 ? format : string.Format(format, args);
            }
            catch (FormatException)
            {
                // A format that does not match its arguments falls back to the format plus the
                // arguments joined by commas, so a bad format never makes logging throw.
                text = format + " " + string.Join(", ", args);
            }
            if (ex != null)
                text += " " + ex.GetType().Name + ": " + ex.Message;
            // Replacing newlines keeps each call on one line. A null format with no arguments
            // prints just the level.
            Console.Error.WriteLine("{0} {1}", level, text?.Replace("\n", " "));
        }
    }
}
