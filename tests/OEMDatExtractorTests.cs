/*
 * Tests the OEMDatExtractor program end to end by invoking its entry point through reflection
 * against an OEM.dat written into a fresh random temp folder. WriteOemDat builds that file by
 * encrypting a configuration document with the key and IV read from the program's own XMLDecode
 * class, so each test controls exactly what the program decrypts. Each test then checks the files
 * the program leaves behind: OEM.xml beside OEM.dat, OEM.png, oemSplash.dll, or the folders
 * unpacked from the CustomInstallationFile zip. Joining the lblinstall.log collection keeps these
 * tests from running in parallel with the other tests that write that log.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace Tests
{
    [Collection(LogFileCollection.Name)]
    public class OEMDatExtractorTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own empty folder, and
        /// Dispose deletes it recursively.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string oemDat;

        public OEMDatExtractorTests()
        {
            Directory.CreateDirectory(folder);
            oemDat = Path.Combine(folder, "OEM.dat");
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Encrypts the document as OEM.dat is made: AES (CBC, PKCS7) with the key and IV that
        /// XMLDecode holds, then Base64.
        /// </summary>
        private void WriteOemDat(string xml)
        {
            // The full type name reaches the non-public XMLDecode class, and passing true to
            // CreateInstance allows its non-public constructor.
            Type decoderType = typeof(OEMDatExtractor.Program).Assembly.GetType("OEMDatExtractor.XMLDecode");
            object decoder = Activator.CreateInstance(decoderType, true);
            // The key and IV are private instance fields, hence Instance together with NonPublic.
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;

            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = (byte[])decoderType.GetField("algorithmKey", flags).GetValue(decoder);
                aes.IV = (byte[])decoderType.GetField("initializationVector", flags).GetValue(decoder);
                // The program's decryption must give back this exact UTF-8 text, because the
                // bare-name test compares OEM.xml with it character for character.
                byte[] plain = Encoding.UTF8.GetBytes(xml);
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                File.WriteAllText(oemDat, Convert.ToBase64String(cipher));
            }
        }

        private static void RunProgram(params string[] args)
        {
            // Main's single string[] parameter is passed wrapped in an object[]; an exception
            // thrown by Main arrives as a TargetInvocationException and fails the test.
            typeof(OEMDatExtractor.Program).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        private static string Configuration(string inner)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration>" + inner + "</configuration>";
        }

        /// <summary>
        /// Arguments alternate between entry name and content, so ("a.txt", "x", "sub/", null)
        /// gives two entries; a null content leaves the entry empty, as a folder entry needs, and
        /// an odd count throws at i + 1.
        /// </summary>
        private static string ZipAsBase64(params string[] namesAndContents)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // leaveOpen is true so that disposing the archive, which writes the zip's central
                // directory, keeps the stream readable for ToArray below.
                using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    for (int i = 0; i < namesAndContents.Length; i += 2)
                    {
                        ZipArchiveEntry entry = archive.CreateEntry(namesAndContents[i]);
                        if (namesAndContents[i + 1] != null)
                        {
                            using (StreamWriter writer = new StreamWriter(entry.Open()))
                            {
                                writer.Write(namesAndContents[i + 1]);
                            }
                        }
                    }
                }
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// The tests expect app/a.txt under the ExtractCustomInstallationFileTo folder as
        /// App/a.txt, so $TargetDir$ stands for that folder.
        /// </summary>
        private const string DestinationXml = "<Destination><DestinationFolderPath>$TargetDir$/App</DestinationFolderPath></Destination>";

        [Fact]
        public void Decrypt_WritesOemXmlBesideAFileGivenByBareName()
        {
            string xml = Configuration("<Name>plain</Name>");
            WriteOemDat(xml);

            // A bare name is resolved against the process-wide current directory, so it is changed
            // for the run and restored in finally, where other tests would otherwise inherit it.
            string currentDirectory = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = folder;
                RunProgram("OEM.dat");
            }
            finally
            {
                Environment.CurrentDirectory = currentDirectory;
            }

            Assert.Equal(xml, File.ReadAllText(Path.Combine(folder, "OEM.xml")));
        }

        [Fact]
        public void ExtractImage_WritesPngOfTheImagesSize()
        {
            string image;
            // Width and height differ, so a swapped size fails the assertion below.
            using (Bitmap bitmap = new Bitmap(3, 2))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                image = Convert.ToBase64String(stream.ToArray());
            }
            WriteOemDat(Configuration("<PrintForm><Image>" + image + "</Image></PrintForm>"));

            RunProgram(oemDat, "ExtractImage");

            using (Image png = Image.FromFile(Path.Combine(folder, "OEM.png")))
            {
                // Comparing the RawFormat GUID checks that the file's content is PNG, not only its
                // name.
                Assert.Equal(ImageFormat.Png.Guid, png.RawFormat.Guid);
                Assert.Equal(new Size(3, 2), png.Size);
            }
        }

        [Fact]
        public void ExtractSplashAssembly_WritesTheNodesBytes()
        {
            byte[] assembly = { 0x4D, 0x5A, 0x90, 0x00, 0x03 };
            WriteOemDat(Configuration("<SplashPictureAssembly>" + Convert.ToBase64String(assembly) + "</SplashPictureAssembly>"));
            // The absolute FullName goes after the "=" of the option.
            string target = Directory.CreateDirectory(Path.Combine(folder, "target")).FullName;

            RunProgram(oemDat, "ExtractSplashAssemblyTo=" + target);

            Assert.Equal(assembly, File.ReadAllBytes(Path.Combine(target, "oemSplash.dll")));
        }

        [Fact]
        public void ExtractCustomInstallationFile_ExtractsFilesAndSubfoldersToTheDestination()
        {
            // Two top folders map through their own destination.xml to App and App2; "app/sub/" is
            // a folder entry with no data.
            string zip = ZipAsBase64(
                "app/destination.xml", DestinationXml,
                "app/a.txt", "file a",
                "app/sub/", null,
                "app/sub/b.txt", "file b",
                "app2/destination.xml", DestinationXml.Replace("/App<", "/App2<"),
                "app2/c.txt", "file c");
            WriteOemDat(Configuration("<CustomInstallationFile>" + zip + "</CustomInstallationFile>"));
            string target = Path.Combine(folder, "target");
            // An existing App/a.txt checks that extraction overwrites files already installed.
            Directory.CreateDirectory(Path.Combine(target, "App"));
            File.WriteAllText(Path.Combine(target, "App", "a.txt"), "installed before");

            RunProgram(oemDat, "ExtractCustomInstallationFileTo=" + target);

            Assert.Equal("file a", File.ReadAllText(Path.Combine(target, "App", "a.txt")));
            Assert.Equal("file b", File.ReadAllText(Path.Combine(target, "App", "sub", "b.txt")));
            // destination.xml only steers extraction and is not copied.
            Assert.False(File.Exists(Path.Combine(target, "App", "destination.xml")));
            Assert.Equal("file c", File.ReadAllText(Path.Combine(target, "App2", "c.txt")));
            // App2 entries must land only in App2 and must never produce a folder App/2.
            Assert.False(Directory.Exists(Path.Combine(target, "App", "2")));
        }

        [Fact]
        public void DocumentWithoutImageOrSplashAssembly_StillExtractsTheCustomInstallationFile()
        {
            string zip = ZipAsBase64("app/destination.xml", DestinationXml, "app/a.txt", "file a");
            WriteOemDat(Configuration("<CustomInstallationFile>" + zip + "</CustomInstallationFile>"));
            // The target folder is not created beforehand, so extraction must create it.
            string target = Path.Combine(folder, "target");

            // The image and splash nodes are absent, and the test expects those steps not to stop
            // the zip extraction that follows.
            RunProgram(oemDat, "ExtractImage", "ExtractSplashAssemblyTo=" + target, "ExtractCustomInstallationFileTo=" + target);

            Assert.Equal("file a", File.ReadAllText(Path.Combine(target, "App", "a.txt")));
        }

        [Fact]
        public void MissingOemDat_WritesNothing()
        {
            // No OEM.dat is written, so the folder must stay empty, with neither OEM.xml nor
            // OEM.png.
            RunProgram(oemDat, "ExtractImage");

            Assert.Empty(Directory.GetFileSystemEntries(folder));
        }

        [Fact]
        public void DocumentWithoutCustomInstallationFile_ExtractsNothing()
        {
            WriteOemDat(Configuration("<Name>no zip</Name>"));
            string target = Path.Combine(folder, "target");

            RunProgram(oemDat, "ExtractCustomInstallationFileTo=" + target);

            // Decryption still writes OEM.xml, but without the zip node the target folder is never
            // created.
            Assert.True(File.Exists(Path.Combine(folder, "OEM.xml")));
            Assert.False(Directory.Exists(target));
        }

        [Fact]
        public void ZipEntryOutsideTheDestination_IsSkippedWhileTheOthersAreExtracted()
        {
            // From target/App, "app/../../x.txt" climbs to deep/x.txt, which is why the target is
            // nested one level down inside the test folder rather than placed in the shared temp
            // folder.
            string zip = ZipAsBase64(
                "app/destination.xml", DestinationXml,
                "app/../../x.txt", "outside",
                "app/a.txt", "file a");
            WriteOemDat(Configuration("<CustomInstallationFile>" + zip + "</CustomInstallationFile>"));
            string target = Path.Combine(folder, "deep", "target");

            RunProgram(oemDat, "ExtractCustomInstallationFileTo=" + target);

            Assert.Equal("file a", File.ReadAllText(Path.Combine(target, "App", "a.txt")));
            Assert.False(File.Exists(Path.Combine(folder, "deep", "x.txt")));
            Assert.False(File.Exists(Path.Combine(target, "x.txt")));
        }
    }
}
