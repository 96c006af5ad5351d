using System;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// lblinstall.log in the temp folder, or in the folder above the program's, which turns logging
    /// on while it exists. Both LogTools keep a path once found and write to it again, so the
    /// collection removes the one in the temp folder at its end too.
    /// </summary>
    public sealed class LogFile : IDisposable
    {
        public static readonly string PathInTemp = Path.Combine(Path.GetTempPath(), "lblinstall.log");
        public static readonly string PathAboveTheProgram = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "lblinstall.log"));

        private readonly string path;

        public LogFile(string path = null)
        {
            this.path = path ?? PathInTemp;
            File.WriteAllText(this.path, "");
        }

        public string Read()
        {
            return File.ReadAllText(path);
        }

        public void Dispose()
        {
            File.Delete(path);
        }
    }

    [CollectionDefinition(Name)]
    public class LogFileCollection : ICollectionFixture<LogFileCollection.Cleanup>
    {
        public const string Name = "lblinstall.log";

        public sealed class Cleanup : IDisposable
        {
            public void Dispose()
            {
                File.Delete(LogFile.PathInTemp);
            }
        }
    }
}
