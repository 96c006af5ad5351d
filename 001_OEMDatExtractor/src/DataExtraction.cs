/*
 * Reads an encrypted configuration file named by the first argument, decrypts it with XMLDecode
 * without a password, writes the plain XML beside it, and then runs optional extractions chosen by
 * the other arguments. Extract parses the decrypted text once into an XmlDocument and passes it to
 * each extractor. ExtractImage writes a PNG beside the input, ExtractSplashAssembly writes
 * oemSplash.dll into a given folder, and ExtractCustomInstallationFile hands the document to the
 * class of that name. An exception escaping any step is logged by Extract's catch, which also
 * skips every later step.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing.Imaging;
using System.Drawing;
using System.Linq;

namespace OEMDatExtractor
{
    class DataExtraction
    {
        /// <summary>
        /// The first parameter is always the input path, and the others are option flags searched
        /// anywhere in the array. The steps run in a fixed order: image, splash assembly, custom
        /// installation file.
        /// </summary>
        internal void Extract(string[] parameters)
        {
            try
            {
                // Main already returns on an empty argument list, so this branch only matters for
                // other callers. Joining an empty array adds nothing after the colon.
                if (parameters.Count() == 0)
                {
                    LogTools.WriteLog("The command line parser concluded that there were no parameters in the command line: " + String.Join(" ", parameters));
                    return;
                }

                string contents = null;
                string pathToOemDat = parameters.First();

                if(!File.Exists(pathToOemDat))
                {
                    LogTools.WriteLog("The file " + pathToOemDat + " does not exists. Data extraction aborted.");
                    return;
                }

                using (StreamReader reader = new StreamReader(pathToOemDat))
                {
                    string oemDatContents = reader.ReadToEnd();
                    XMLDecode xmlDecoder = new XMLDecode();
                    // A null password makes XMLDecode use its built-in key. Input that is not
                    // Base64 throws FormatException, which lands in the catch below.
                    contents = xmlDecoder.Decrypt(oemDatContents, null);

                    // Example: C:\data\oem.dat gives C:\data\oem.xml, replacing any existing file.
                    // The file is written before the XML is parsed, so malformed XML still leaves
                    // it on disk.
                    File.WriteAllText(Path.Combine(Path.GetDirectoryName(pathToOemDat), Path.GetFileNameWithoutExtension(pathToOemDat) + ".xml"), contents);

                }

                // An empty input file decrypts to an empty string. That passes this check, and
                // LoadXml then throws into the catch below.
                if (contents != null)
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(contents);

                    // This flag must equal a whole argument, ignoring case (for example
                    // "extractimage"), unlike the two prefix options below.
                    if (parameters.Contains("ExtractImage", StringComparer.OrdinalIgnoreCase))
                    {
                        ExtractImage(pathToOemDat, xmlDocument);
                    }

                    string innerParameter = null;
                    string action = null;

                    action = "ExtractSplashAssemblyTo=";
                    // The match is case-sensitive and only the first matching argument counts.
                    // Substring assumes the prefix starts the argument:
                    // "ExtractSplashAssemblyTo=C:\App" yields "C:\App". A bare prefix yields an
                    // empty folder, which Path.Combine resolves against the working directory.
                    innerParameter = parameters.Where(s => s.Contains(action)).FirstOrDefault();
                    if (!string.IsNullOrEmpty(innerParameter))
                    {
                        ExtractSplashAssembly(innerParameter.Substring(action.Length), xmlDocument);
                    }

                    action = "ExtractCustomInstallationFileTo=";
                    innerParameter = parameters.Where(s => s.Contains(action)).FirstOrDefault();
                    if (!string.IsNullOrEmpty(innerParameter))
                    {
                        ExtractCustomInstallationFile(innerParameter.Substring(action.Length), xmlDocument);
                    }
                }
            }
            catch (Exception ex)
            {
                LogTools.WriteLog("ERROR: There was an error while extracting the OEM.dat file! Error:" + ex.Message);
            }
        }

        /// <summary>
        /// Decodes the Base64 text of /configuration/PrintForm/Image and loads it with
        /// System.Drawing in any format GDI+ can read. It re-saves the image as PNG beside the
        /// input, so oem.dat gives oem.png. Bad Base64 or image data throws to Extract's catch.
        /// </summary>
        private static void ExtractImage(string pathToOemDat, XmlDocument xmlDocument)
        {
            LogTools.WriteLog(pathToOemDat);
            XmlNode imageNode = xmlDocument.DocumentElement.SelectSingleNode("/configuration/PrintForm/Image");
            if (imageNode == null)
            {
                LogTools.WriteLog(pathToOemDat + " completed because there was no PrintForm/Image found in the oem.dat file.");
                return;
            }
            byte[] imageBuffer = Convert.FromBase64String(imageNode.InnerText);

            LogTools.WriteLog("ImageBuffer has size: " + imageBuffer.Length);

            using (MemoryStream imageInputStream = new MemoryStream(imageBuffer))
            {
                // Image.FromStream needs its source stream open while the image is used, which the
                // enclosing using block guarantees until Save finishes.
                using (Image imageToAdd = Image.FromStream(imageInputStream))
                using (FileStream stream = new FileStream(Path.Combine(Path.GetDirectoryName(pathToOemDat), Path.GetFileNameWithoutExtension(pathToOemDat) + ".png"), FileMode.Create))
                {
                    imageToAdd.Save(stream, ImageFormat.Png);
                    stream.Flush();
                }
            }

            LogTools.WriteLog(pathToOemDat + " completed");
        }

        /// <summary>
        /// The decoded bytes are written unchanged, replacing any existing oemSplash.dll. The
        /// target folder must already exist, because nothing here creates it.
        /// </summary>
        private static void ExtractSplashAssembly(string pathToInstalledDirectory, XmlDocument xmlDocument)
        {
            LogTools.WriteLog(pathToInstalledDirectory);
            XmlNode splashAssemblyNode = xmlDocument.DocumentElement.SelectSingleNode("/configuration/SplashPictureAssembly");
            if (splashAssemblyNode == null)
            {
                LogTools.WriteLog(pathToInstalledDirectory + " completed because there was no SplashPictureAssembly found in the oem.dat file.");
                return;
            }
            byte[] assemblyBuffer = Convert.FromBase64String(splashAssemblyNode.InnerText);

            LogTools.WriteLog("AssemblyBuffer has size: " + assemblyBuffer.Length);
            // An empty node decodes to zero bytes, so no file is written, yet the completed
            // message is still logged.
            if (!string.IsNullOrEmpty(splashAssemblyNode.InnerText))
            {
                File.WriteAllBytes(Path.Combine(pathToInstalledDirectory, "oemSplash.dll"), assemblyBuffer);
            }

            LogTools.WriteLog(pathToInstalledDirectory + " completed");
        }

        /// <summary>
        /// Errors inside that class are logged and caught there, so they do not abort Extract.
        /// </summary>
        private static void ExtractCustomInstallationFile(string pathToInstalledDirectory, XmlDocument xmlDocument)
        {
            LogTools.WriteLog(pathToInstalledDirectory);

            ExtractCustomInstallationFile extraction = new ExtractCustomInstallationFile();
            extraction.Extract(pathToInstalledDirectory, xmlDocument);

            LogTools.WriteLog(pathToInstalledDirectory + " completed");
        }
    }
}
