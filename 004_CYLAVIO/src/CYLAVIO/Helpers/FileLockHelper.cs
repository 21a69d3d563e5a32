using System.IO;
using System.Runtime.InteropServices;

namespace CYLAVIO.Helpers
{
    /// <summary>
    /// Utility for detecting whether a file is locked by another process.
    /// </summary>
    public static class FileLockHelper
    {
        /// <summary>
        /// Returns true if the file at the given path is locked (in use by another process).
        /// </summary>
        /// <param name="path">Full path to the file.</param>
        /// <returns>True if the file is locked, false if it can be opened for exclusive read access.</returns>
        public static bool IsFileLocked(string path)
        {
            try
            {
                // FileShare.None makes the open fail if any other handle is open on the file, even
                // a read-only one.
                using (var stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    // Opened successfully — file is not locked
                }
                return false;
            }
            catch (IOException ex)
            {
                // Other IO failures, such as a missing file, return false rather than being
                // treated as a lock.
                return IsLockedByOtherProcess(ex);
            }
        }

        private static bool IsLockedByOtherProcess(IOException ex)
        {
            // ERROR_SHARING_VIOLATION = 32
            // ERROR_LOCK_VIOLATION = 33
            int hr = Marshal.GetHRForException(ex);
            // Win32 errors arrive wrapped in an HRESULT, so the low 16 bits hold the code, e.g.
            // 0x80070020 gives 32.
            var errorCode = hr & 0xFFFF;
            return errorCode == 32 || errorCode == 33;
        }
    }
}
