/*
 * Writes error reports to Branetor.log in the application base directory. Each call builds one
 * entry with a local timestamp and the level, then appends it under a static lock so calls from
 * several threads in the process do not interleave.
 */
namespace Branetor.Common
{
    using System;
    using System.IO;
    using System.Text;

    public enum LogLevels
    {
        Error,
        Fatal
    }

    /// <summary>
    /// Appends each exception, with its inner ones, to Branetor.log beside the program.
    /// </summary>
    public class Logger
    {
        private static readonly object sync = new object();

        public static string LogPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Branetor.log"); }
        }

        public static void Log(Exception exception)
        {
            Log(exception, LogLevels.Error);
        }

        public static void Log(Exception exception, LogLevels level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0:yyyy-MM-dd HH:mm:ss} {1}: ", DateTime.Now, level);
            if (exception == null)
            {
                sb.AppendLine("(no exception)");
            }
            // Walks the InnerException chain from the outermost exception inward, so an exception
            // wrapping one inner exception writes two type, message and stack trace groups.
            for (Exception ex = exception; ex != null; ex = ex.InnerException)
            {
                sb.AppendLine(ex.GetType().FullName + ": " + ex.Message);
                sb.AppendLine(ex.StackTrace);
            }

            lock (sync)
            {
                File.AppendAllText(LogPath, sb.ToString());
            }
        }
    }
}
