using System;
using System.Threading;
using System.Threading.Tasks;

namespace Singletons
{
    internal static class OsmDataDownloader
    {
        internal static Task<string> LoadOsmDataAsync(double south, double west, double north, double east, IProgress<int> progress, CancellationToken token) => EnhancedOsmToAutoCAD.DownloadOsmDataAsync(south, west, north, east, progress, token);
    }
}
