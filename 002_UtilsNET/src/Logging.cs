/*
 * Gives native callers an ANSI-string entry point that forwards each message to LogTools.WriteLog.
 */
using System.Runtime.InteropServices;

namespace Utils.NET
{
    public static class Logging
    {
        public static void WriteLogEx([MarshalAs(UnmanagedType.LPStr)] string messageToLog)
        {
            LogTools.WriteLog(messageToLog);
            
        }
    }
}
