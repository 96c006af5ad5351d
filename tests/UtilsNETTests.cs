/*
 * Tests LicenseActivation.DeactivateKeyDotNET and Logging.WriteLogEx. Deactivation tests host
 * RefusingLicenseActivation on a free loopback port and check how each ActivationFault code
 * becomes a return value and buffer text; with nothing listening, the call returns -6. Logging
 * tests create lblinstall.log through LogFile, whose existence turns logging on, and read back
 * what was written. One test runs in a new AppDomain so that the log above the program folder is
 * searched for from scratch.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using LicenseActivationStub;
using Utils.NET;
using Utils.NET.LicenseActivationService;
using Xunit;

namespace Tests
{
    [Collection(LogFileCollection.Name)]
    public class UtilsNETTests
    {
        private const string LicenseKey = "ABCD-EFGH-1234";

        private static string FreeLoopbackUrl()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + port + "/LicenseActivation.svc";
        }

        /// <summary>
        /// Calls DeactivateKeyDotNET as the installer does, with a 260-byte buffer that starts
        /// full of 'x', and returns the value and the text left in the buffer.
        /// </summary>
        private static Tuple<int, string> Deactivate(string url)
        {
            IntPtr buffer = Marshal.AllocHGlobal(260);
            try
            {
                // There are 259 'x' bytes and then a zero, so the buffer reads as 259 x's unless
                // the call overwrites its start; the -6 test's expected "" shows that a zero is
                // written there even when no text is copied.
                Marshal.Copy(Enumerable.Repeat((byte)'x', 259).Concat(new byte[1]).ToArray(), 0, buffer, 260);
                int result = LicenseActivation.DeactivateKeyDotNET(LicenseKey, url, "en", buffer);
                // The text is read before the finally frees the buffer.
                return Tuple.Create(result, Marshal.PtrToStringAnsi(buffer));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// Each fault code is paired with the value DeactivateKeyDotNET is expected to return;
        /// ActivationLimitReached is expected to give -1.
        /// </summary>
        [Theory]
        [InlineData(ActivationErrorCode.LicenseKeyWasAlreadyDeactivated, -2)]
        [InlineData(ActivationErrorCode.LicenseKeyIsNotFoundInDatabase, -3)]
        [InlineData(ActivationErrorCode.LicenseKeyIsNotValidForDeactivation, -4)]
        [InlineData(ActivationErrorCode.LicenseKeyWasNotActivatedYetAndCanNotBeDeactivated, -5)]
        [InlineData(ActivationErrorCode.ActivationLimitReached, -1)]
        public void Deactivate_MapsTheFaultCodeAndCopiesItsText(ActivationErrorCode errorCode, int expected)
        {
            string url = FreeLoopbackUrl();
            ServiceHost host = RefusingLicenseActivation.Open(url, errorCode);
            try
            {
                Tuple<int, string> outcome = Deactivate(url);

                Assert.Equal(expected, outcome.Item1);
                Assert.Contains(LicenseKey, outcome.Item2);
                Assert.Contains(errorCode.ToString(), outcome.Item2);
            }
            finally
            {
                // Closing in finally frees the port and the single service instance even when an
                // assertion fails.
                host.Close();
            }
        }

        [Fact]
        public void Deactivate_WhereNothingListens_ReturnsMinus6WithAnEmptyBufferAndLogsTheKeyMasked()
        {
            using (LogFile log = new LogFile())
            {
                Tuple<int, string> outcome = Deactivate(FreeLoopbackUrl());

                Assert.Equal(-6, outcome.Item1);
                Assert.Equal("", outcome.Item2);
                // Single throws unless exactly one line mentions the start parameters.
                string started = log.Read().Split('\n').Single(line => line.Contains("Started with parameters"));
                // The key "ABCD-EFGH-1234" has 14 characters; the first 10 become asterisks and
                // only 1234 stays visible.
                Assert.Contains("**********1234", started);
                Assert.DoesNotContain(LicenseKey, started);
            }
        }

        [Fact]
        public void WriteLogEx_AppendsALineNamingItselfAndTheMessage()
        {
            using (LogFile log = new LogFile())
            {
                Logging.WriteLogEx("first");
                Logging.WriteLogEx("installer step done");

                // RemoveEmptyEntries drops the empty piece after the final newline, so the two
                // calls give exactly two lines in the log that LogFile emptied.
                string[] lines = log.Read().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(2, lines.Length);
                Assert.Contains("Logging.WriteLogEx - installer step done", lines[1]);
            }
        }

        [Fact]
        public void LogAboveTheProgramsFolder_IsWrittenByBothPartsWhenTheTempFolderHasNone()
        {
            // As a program started from its folder sees it, the base directory ends with a separator.
            AppDomainSetup setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar };
            // A new domain has its own static fields, so no log path kept by earlier tests is
            // reused and the search starts again from the trailing-separator base directory.
            AppDomain domain = AppDomain.CreateDomain("program", null, setup);
            using (LogFile log = new LogFile(LogFile.PathAboveTheProgram))
            {
                try
                {
                    // The static method runs inside the new domain.
                    domain.DoCallBack(LogFromBothParts);
                }
                finally
                {
                    // The domain is unloaded even when the callback throws, and before the log is
                    // read.
                    AppDomain.Unload(domain);
                }

                Assert.Contains("Logging.WriteLogEx - installer step done", log.Read());
                // The extractor's message for a missing OEM.dat shows that the second part wrote
                // to the same file.
                Assert.Contains("The file missing/OEM.dat does not exists.", log.Read());
            }
        }

        private static void LogFromBothParts()
        {
            Logging.WriteLogEx("installer step done");
            // The relative path "missing/OEM.dat" does not exist, so the extractor only logs that
            // fact.
            typeof(OEMDatExtractor.Program).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "missing/OEM.dat" } });
        }
    }
}
