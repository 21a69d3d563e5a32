// Stand-in for python.exe, the Python interpreter that GeometryHelpers.RunGeodeticTransform runs
// from beside the plug-in (with stretch_raster.py): it runs Debian's /usr/bin/python3, which has
// GDAL's Python bindings (python3-gdal), with the same arguments, and passes its output and exit
// code through.
using System.Diagnostics;
using System.Linq;

namespace Python
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string arguments = string.Join(" ", args.Select(a => "\"" + a.Replace("\"", "\\\"") + "\""));
            using (Process python = Process.Start(new ProcessStartInfo("/usr/bin/python3", arguments) { UseShellExecute = false }))
            {
                python.WaitForExit();
                return python.ExitCode;
            }
        }
    }
}
