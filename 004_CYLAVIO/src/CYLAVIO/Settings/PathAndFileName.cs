using System.IO;

namespace CYLAVIO.Settings
{
    /// <summary>Folders and file names the program works in.</summary>
    public static class PathAndFileName
    {
        /// <summary>Creates (if needed) the program's folder under the user's temporary folder and returns it.</summary>
        public static string CreateTemporaryFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "CYLAVIO");
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
