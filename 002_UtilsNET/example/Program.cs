/*
 * Command-line example that passes a key, URL and language from its arguments to
 * LicenseActivation.DeactivateKeyDotNET, along with a 260-byte unmanaged buffer for the reply
 * text. It then prints and logs the return value and the text read back from that buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace Utils.NET.Example
{
    /// <summary>
    /// Does the native installer's part: releases a licence key and logs the outcome.
    /// Usage: Example.exe LICENSEKEY URL LANGUAGE
    /// </summary>
    public class Program
    {
        static int Main(string[] args)
        {
            // Fewer than three arguments gives exit code 1. Every completed call returns 0,
            // whatever DeactivateKeyDotNET returned.
            if (args.Length < 3)
            {
                Console.WriteLine("Usage: Example.exe LICENSEKEY URL LANGUAGE");
                return 1;
            }

            IntPtr buffer = Marshal.AllocHGlobal(260);
            try
            {
                // AllocHGlobal does not clear memory, so the buffer is zeroed first;
                // PtrToStringAnsi then finds a terminating zero even if the call writes nothing.
                Marshal.Copy(new byte[260], 0, buffer, 260);
                int result = LicenseActivation.DeactivateKeyDotNET(args[0], args[1], args[2], buffer);
                string message = Marshal.PtrToStringAnsi(buffer);

                Console.WriteLine("DeactivateKeyDotNET returned {0}", result);
                Console.WriteLine("Message: {0}", message);
                Logging.WriteLogEx(String.Format("DeactivateKeyDotNET returned {0}. Message: {1}", result, message));
                return 0;
            }
            finally
            {
                // Freeing here releases the buffer even when the call or the logging throws.
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
