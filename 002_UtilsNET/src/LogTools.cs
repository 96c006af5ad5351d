/*
 * Appends timestamped log lines to a file named lblinstall.log, but only when that file already
 * exists, since nothing here creates it. WriteLog re-runs InitializeLogTools on every call to
 * locate the file, first in the temp folder and then in the parent of the application's base
 * directory. Each line records the assembly file name plus the class and method of WriteLog's
 * direct caller. Any failure while writing is swallowed, so logging never throws to callers.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;

namespace Utils.NET
{
    public static class LogTools
    {
        private static readonly string logFileName = "lblinstall.log";
        /// <summary>
        /// Stays null until a file is found; once set, it is not cleared by a later search that
        /// finds nothing.
        /// </summary>
        private static string logFile;

        internal static void WriteLog(String messageToLog)
        {
            InitializeLogTools();

            if (logFile != null)
            {
                try
                {
                    // Frame 1 is the method that called WriteLog, so that caller's class and
                    // method name appear in the entry.
                    StackFrame frame = new StackFrame(1);
                    MethodBase method = frame.GetMethod();
                    String assemblyName = Path.GetFileName(Assembly.GetExecutingAssembly().Location);
                    String methodName = method.Name;
                    String className = method.DeclaringType.Name;
                    File.AppendAllText(logFile, String.Format("{0} {1} - {2}.{3} - {4}{5}", DateTime.Now.ToString(), assemblyName, className, methodName, messageToLog, Environment.NewLine));
                }
                catch
                {
                }
            }
        }

        public static void InitializeLogTools()
        {
            String fileNameFromTempFolderCandidate = null;
            String fileNameFromExecutingFolderCandidate = null;
            String fullFileNameFromTempFolderCandidate = null;
            String fullFileNameFromExecutingFolderCandidate = null;

            fileNameFromTempFolderCandidate = Path.Combine(Path.GetTempPath(), logFileName);
            fullFileNameFromTempFolderCandidate = Path.GetFullPath(fileNameFromTempFolderCandidate);

            if (File.Exists(fileNameFromTempFolderCandidate))
            {
                logFile = fullFileNameFromTempFolderCandidate;
                return;
            }
            else
            {
                String currentFolder;
                DirectoryInfo parent;

                currentFolder = AppDomain.CurrentDomain.BaseDirectory;
                // Trims the trailing separator so GetParent goes one level up: base C:\app\bin\
                // becomes C:\app\bin, whose parent C:\app gives C:\app\lblinstall.log.
                parent = Directory.GetParent(currentFolder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));

                fileNameFromExecutingFolderCandidate = Path.Combine(parent.FullName, logFileName);
                fullFileNameFromExecutingFolderCandidate = Path.GetFullPath(fileNameFromExecutingFolderCandidate);

                if (File.Exists(fileNameFromExecutingFolderCandidate))
                {
                    logFile = fullFileNameFromExecutingFolderCandidate;
                    return;
                }
                else
                    return;
            }
        }
    }
}
