/*
 * Path and archive helpers: one builds a sibling file path with a suffix inserted before the
 * extension. The other extracts the first KML entry from a KMZ zip archive into a folder and
 * reports failures through Error.
 */
using CYLAVIO.FileHandler;
using CYLAVIO.FileHandler.FileExporter;
using CYLAVIO.FileHandler.Ouput;
using System;
using System.IO;
using System.IO.Compression;

namespace CYLAVIO.Extensions
{
    public static class FileDirectory_Extensions
    {
        /// <summary>
        /// Returns a path with suffix to filename after file name and before extension
        /// </summary>
        public static string AddSuffixToFileName(this string filePath, string suffix)
        {

            // Example: C:\data\site.kml with suffix _v2 gives C:\data\site_v2.kml; a bare site.kml
            // has an empty directory and yields site_v2.kml.
            var directory = Path.GetDirectoryName(filePath);
            var fileName = Path.GetFileNameWithoutExtension(filePath);
            var extension = Path.GetExtension(filePath);
            var newFileName = $"{fileName}{suffix}{extension}";
            return Path.Combine(directory, newFileName);
        }
        public static string ExtractKmlFromKmz(string kmzFilePath, string extractPath)
        {
            try
            {
                // CreateDirectory does nothing if the folder already exists, so repeated
                // extraction into the same path works.
                var directoryInfo = Directory.CreateDirectory(extractPath);
                using (ZipArchive archive = ZipFile.OpenRead(kmzFilePath))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        // Only the first entry ending in .kml, matched case-insensitively, is
                        // extracted. entry.Name drops any folder part, so a nested doc.kml lands
                        // directly in extractPath and overwrites an existing file with that name.
                        if (entry.Name.EndsWith(".kml", StringComparison.OrdinalIgnoreCase))
                        {
                            string destinationPath = Path.Combine(extractPath, entry.Name);
                            entry.ExtractToFile(destinationPath, overwrite: true);
                            return destinationPath;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Error($"Unable to unzip the kml file to extract path<br>Full Detail : {ex.ToFullString()}");
            }
            // Reached when the archive has no .kml entry or when any step threw, so callers must
            // treat null as failure.
            return null;
        }
    }
}
