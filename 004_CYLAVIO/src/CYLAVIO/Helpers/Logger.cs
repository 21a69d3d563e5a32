using System.Diagnostics;

namespace CYLAVIO
{
    /// <summary>Writes a diagnostic message to the debug output, as the project's exception logging does.</summary>
    public static class Logger
    {
        public static void Log(string message) => Debug.WriteLine(message);
    }
}
