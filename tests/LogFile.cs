using System;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// lblinstall.log in the temp folder, which turns logging on while it exists. Both LogTools keep
    /// a path once found and write to it again, so the collection removes the file at its end too.
    /// </summary>
    public sealed class LogFile : IDisposable
    {
        public static readonly string PathInTemp = Path.Combine(Path.GetTempPath(), "lblinstall.log");

        public LogFile()
        {
            File.WriteAllText(PathInTemp, "");
        }

        public string Read()
        {
            return File.ReadAllText(PathInTemp);
        }

        public void Dispose()
        {
            File.Delete(PathInTemp);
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
