/*
 * Appends timestamped lines to lblinstall.log, but only when that file already exists, looking
 * first in the temp folder and then in the parent of the application's base directory. Each line
 * carries the time, the executable name, and the calling class and method taken from the stack.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace OEMDatExtractor
{
    public static class LogTools
    {
        static readonly string LogFileName = @"lblinstall.log";

        private static string logFile;

        /// <summary>
        /// StackFrame(1) is the method that called WriteLog, which supplies the class and method
        /// names. Any failure while writing is swallowed, so logging cannot stop extraction.
        /// </summary>
        internal static void WriteLog(string messageToLog)
        {
            InitializeLogTools();

            if (logFile != null)
            {
                try
                {
                    StackFrame sf = new StackFrame(1);
                    MethodBase mb = sf.GetMethod();

                    string extracterName = Path.GetFileName(Assembly.GetExecutingAssembly().Location);
                    string methodName = mb.Name;
                    string className = mb.DeclaringType.Name;
                    File.AppendAllText(logFile, string.Format("{0} {1} - {2}.{3} - {4}{5}", DateTime.Now.ToString(), extracterName, className, methodName, messageToLog, Environment.NewLine));
                }
                catch { }
            }
        }

        /// <summary>
        /// Runs on every write, so a log file created during the run is picked up. A location once
        /// found is kept even if the file later vanishes, in which case AppendAllText recreates it.
        /// </summary>
        private static void InitializeLogTools()
        {
            string logLocation = null;

            logLocation = Path.Combine(Path.GetTempPath(), LogFileName);
            if (File.Exists(logLocation))
            {
                logFile = logLocation;
                return;
            }

            // Example: base directory C:\App\bin\ is trimmed to C:\App\bin, whose parent gives
            // C:\App\lblinstall.log.
            logLocation = Path.Combine(Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)).FullName, LogFileName);
            if (File.Exists(logLocation))
            {
                logFile = logLocation;
                return;
            }
        }
    }
}
