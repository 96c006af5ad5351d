/*
 * Unpacks a zip archive, carried Base64-encoded in the CustomInstallationFile node, into folders
 * named by destination.xml files inside the archive. Extract writes the bytes to a zip in a fresh
 * temp folder, and CheckTheArchiveAndPrepareForExtraction opens it. GetListOfDestiantionXmlFiles
 * reads each destination.xml and notes the archive folder it sits in. GetDestinationPathForFile
 * and ExpandDestinationFolderPath then turn its DestinationFolderPath into a real folder by
 * replacing $TargetDir$ and $SpecialFolder$ tokens. Each destination.xml claims the entries in its
 * folder and below, which ExtractingFilesOrDirectoriesToDestination writes once IsInsideFolder
 * confirms they stay in the destination.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.IO.Compression;
using System.Linq;

namespace OEMDatExtractor
{
    class ExtractCustomInstallationFile
    {
        /// <summary>
        /// The outer catch logs failures that occur before the temp file exists, such as invalid
        /// Base64. The inner try covers writing, extracting and cleanup.
        /// </summary>
        internal void Extract(string pathToInstalledDirectory, XmlDocument xmlDocument)
        {
            LogTools.WriteLog("started pathToInstalledDirectory:" + pathToInstalledDirectory);
            try
            {
                XmlNode customInstallationFileNode = xmlDocument.DocumentElement.SelectSingleNode("/configuration/CustomInstallationFile");
                if (customInstallationFileNode == null)
                {
                    LogTools.WriteLog(pathToInstalledDirectory + " completed because there was no ExtractCustomInstallationFile found in the oem.dat file.");
                    return;
                }
                string innerText = customInstallationFileNode.InnerText;
                byte[] fileBuffer = Convert.FromBase64String(innerText);

                LogTools.WriteLog("CustomInstallationBuffer has size: " + fileBuffer.Length);

                // GetRandomFileName supplies a new folder name per run. Example:
                // %TEMP%\abcd1234.xyz\CustomInstallationFile.zip.
                var fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "CustomInstallationFile.zip");
                try
                {
                    if (!Directory.Exists(Path.GetDirectoryName(fileName)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                    }

                    File.WriteAllBytes(fileName, fileBuffer);

                    CheckTheArchiveAndPrepareForExtraction(pathToInstalledDirectory, fileName);
                }
                catch (Exception ex)
                {
                    LogTools.WriteLog("ERROR: An error occured while decrypting the oem.dat to file " + fileName + ". Error message:" + ex.Message);
                }
                finally
                {
                    // Cleanup runs whether or not extraction succeeded, after the archive has been
                    // disposed. Directory.Delete is not recursive, so it works only because the
                    // folder holds nothing but the zip.
                    try
                    {
                        File.Delete(fileName);
                        Directory.Delete(Path.GetDirectoryName(fileName));
                    }
                    catch (Exception ex)
                    {
                        LogTools.WriteLog("ERROR: An error occured while deleting the temporary file " + fileName + ". Error message:" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                LogTools.WriteLog("ERROR: An error occured while extracting the oem.dat file. Erros message: " + ex.Message);
            }
            LogTools.WriteLog(pathToInstalledDirectory + " completed");
        }

        /// <summary>
        /// Each destination.xml with a resolvable destination rescans all entries, so N destination
        /// files mean N passes. Entries under no destination.xml are never written, and
        /// destination.xml files themselves are never copied. Directory entries one level deep such
        /// as "bin/" are skipped, while deeper ones such as "bin/x64/" are created.
        /// </summary>
        private void CheckTheArchiveAndPrepareForExtraction(string pathToInstalledDirectory, string pathToFile)
        {
            LogTools.WriteLog("started.");
            using (ZipArchive archive = ZipFile.OpenRead(pathToFile))
            {
                Dictionary<XDocument, string> destinationsForEachDestiantionXmlFile = GetListOfDestiantionXmlFiles(archive);

                LogTools.WriteLog("There are " + archive.Entries.Count + " file in the zip archive.");

                foreach (var destinationXmlFile in destinationsForEachDestiantionXmlFile)
                {
                    var pathToDestinationXml = destinationXmlFile.Value;

                    string pathWhereToCopyFiles = GetDestinationPathForFile(destinationXmlFile.Key, pathToInstalledDirectory);

                    LogTools.WriteLog("Currenly extracting the files that are part of the " + destinationXmlFile.Value + "\\destination.xml");
                    // Null means the destination.xml lacked a usable
                    // Destination/DestinationFolderPath or its expansion failed, so its entries
                    // are left out.
                    if (pathWhereToCopyFiles != null)
                    {
                        foreach (ZipArchiveEntry entry in archive.Entries)
                        {
                            if (!String.Equals(Path.GetFileName(entry.FullName), "destination.xml", StringComparison.InvariantCultureIgnoreCase))
                            {
                                if (entry.FullName.EndsWith("/"))
                                {
                                    if (entry.FullName.Count(c => c == '/') == 1)
                                    {
                                        continue;
                                    }
                                }
                                ExtractingFilesOrDirectoriesToDestination(pathToDestinationXml, pathWhereToCopyFiles, entry);
                            }
                        }
                    }
                }
            }
            LogTools.WriteLog("completed.");
        }

        private void ExtractingFilesOrDirectoriesToDestination(string pathToDestinationXml, string pathWhereToCopyFiles, ZipArchiveEntry entry)
        {
            LogTools.WriteLog("started.");
            string entryDirectory = Path.GetDirectoryName(entry.FullName);
            // A destination.xml at the archive root (empty folder) claims every entry. Otherwise
            // the entry's folder must equal its folder or lie beneath it, ignoring case. The
            // appended separator keeps "cfg2" from matching "cfg". With nested destination.xml
            // files, an entry can match more than one and be written to each destination.
            if (pathToDestinationXml.Length == 0 || String.Equals(entryDirectory, pathToDestinationXml, StringComparison.InvariantCultureIgnoreCase) || entryDirectory.StartsWith(pathToDestinationXml + Path.DirectorySeparatorChar, StringComparison.InvariantCultureIgnoreCase))
            {
                string destinationName = null;

                try
                {
                    string destination = entry.FullName.Replace('/', Path.DirectorySeparatorChar);
                    // Example: destination.xml in "cfg" and entry "cfg/sub/a.txt". The separators
                    // become "cfg\sub\a.txt", cutting three characters leaves "\sub\a.txt", and
                    // trimming gives "sub\a.txt" relative to the destination.
                    destination = destination.Substring(pathToDestinationXml.Length).Trim(Path.DirectorySeparatorChar);

                    destinationName = Path.Combine(pathWhereToCopyFiles, destination);

                    // A name that resolves outside the destination, for example through "..", is
                    // logged and skipped instead of written.
                    if (!IsInsideFolder(pathWhereToCopyFiles, destinationName))
                    {
                        LogTools.WriteLog("ERROR: The destination path " + destinationName + " for " + entry.FullName + " is outside of " + pathWhereToCopyFiles + ". The entry is skipped.");
                        return;
                    }

                    LogTools.WriteLog("The destination path for " + entry.FullName + " is set to " + destinationName);

                    if (entry.FullName.EndsWith("/"))
                    {
                        LogTools.WriteLog("Creating the directory " + entry.FullName + " to " + destinationName);
                        Directory.CreateDirectory(destinationName);
                    }
                    else
                    {
                        LogTools.WriteLog("Extracting the file " + entry.FullName + " to " + destinationName);
                        Directory.CreateDirectory(Path.GetDirectoryName(destinationName));
                        // The parent folder is created first because ExtractToFile does not create
                        // it. Passing true overwrites existing files.
                        entry.ExtractToFile(destinationName, true);
                    }
                }
                catch (Exception ex)
                {
                    LogTools.WriteLog("ERROR: An error occured while trying to extract the file " + entry.FullName + " to " + destinationName + ". Error message:" + ex.Message);
                }
            }
            LogTools.WriteLog("completed.");
        }

        /// <summary>
        /// Both paths are made absolute and stripped of trailing separators, and an empty path
        /// counts as the current directory. A path equal to the folder counts as inside. Appending
        /// a separator before the prefix test keeps "C:\App2" from counting as inside "C:\App".
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string folderFull = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string pathFull = Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return String.Equals(pathFull, folderFull, StringComparison.OrdinalIgnoreCase)
                || pathFull.StartsWith(folderFull + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Keys are the parsed documents and values are the archive folders holding them, empty for
        /// the root. Every key is a new object, so Add cannot collide. Malformed XML throws past
        /// the caller into Extract's inner catch, so nothing from the archive is extracted.
        /// </summary>
        private Dictionary<XDocument, string> GetListOfDestiantionXmlFiles(ZipArchive archive)
        {
            LogTools.WriteLog("started");
            try
            {
                Dictionary<XDocument, string> resultList = new Dictionary<XDocument, string>();

                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    if (String.Equals(Path.GetFileName(entry.FullName), "destination.xml", StringComparison.InvariantCultureIgnoreCase))
                    {
                        using (Stream entryStream = entry.Open())
                        {
                            XDocument doc = XDocument.Load(entryStream);
                            resultList.Add(doc, Path.GetDirectoryName(entry.FullName));
                        }
                    }
                }

                return resultList;
            }
            finally
            {
                LogTools.WriteLog("completed");
            }
        }

        /// <summary>
        /// Returns null when the document is null, has no Destination root or no
        /// DestinationFolderPath child, or when expansion throws; the expansion error is logged.
        /// </summary>
        private string GetDestinationPathForFile(XDocument doc, string pathToInstalledDirectory)
        {
            LogTools.WriteLog("started pathToInstalledDirectory: " + pathToInstalledDirectory);
            try
            {
                if (doc != null)
                {
                    try
                    {
                        XElement rootElement = doc.Element("Destination");
                        if (rootElement != null)
                        {
                            XElement innerElement = rootElement.Element("DestinationFolderPath");
                            if (innerElement != null && innerElement.Value != null)
                            {
                                return ExpandDestinationFolderPath(pathToInstalledDirectory, innerElement);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogTools.WriteLog("ERROR: Error occured while getting the destination path. Error message: " + ex.Message);
                    }
                }

                return null;
            }
            finally
            {
                LogTools.WriteLog("completed.");
            }
        }

        /// <summary>
        /// Example: with target "C:\App", "$TargetDir$\Plugins" becomes "C:\App\Plugins". Any
        /// $Name$ that matches an Environment.SpecialFolder name is replaced by GetFolderPath,
        /// which returns an empty string for folders absent on the machine. Each token is replaced
        /// only at its first occurrence.
        /// </summary>
        private string ExpandDestinationFolderPath(string pathToInstalledDirectory, XElement innerElement)
        {
            LogTools.WriteLog("started.");
            string sourceExpression = innerElement.Value;
            if (sourceExpression.IndexOf(@"$TargetDir$", 0, StringComparison.CurrentCultureIgnoreCase) != -1)
            {
                LogTools.WriteLog("Replacing the value for the $TargetDir$ with " + pathToInstalledDirectory + " in the destination " + sourceExpression);
                sourceExpression = Replace(sourceExpression, @"$TargetDir$", pathToInstalledDirectory, StringComparison.OrdinalIgnoreCase);
            }

            foreach (Environment.SpecialFolder specialFolder in Enum.GetValues(typeof(Environment.SpecialFolder)))
            {
                string specialFolderToReplace = "$" + specialFolder + "$";
                if (sourceExpression.IndexOf(specialFolderToReplace, 0, StringComparison.CurrentCultureIgnoreCase) != -1)
                {
                    string replaceWith = Environment.GetFolderPath(specialFolder);
                    LogTools.WriteLog("Replacing the value for the " + specialFolder + " with " + replaceWith + " in the destination " + sourceExpression);
                    sourceExpression = Replace(sourceExpression, specialFolderToReplace, replaceWith, StringComparison.OrdinalIgnoreCase);
                }
            }
            LogTools.WriteLog("completed.");

            return sourceExpression;
        }

        /// <summary>
        /// Replaces only the first occurrence of oldString, compared as stringComparison directs.
        /// If it is absent, the source comes back unchanged.
        /// </summary>
        private string Replace(string source, string oldString, string newString, StringComparison stringComparison)
        {
            var index = source.IndexOf(oldString, stringComparison);
            if (index >= 0)
            {
                source = source.Remove(index, oldString.Length);
                source = source.Insert(index, newString);
            }

            return source;
        }
    }
}
