using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class Sentinel0223
    {
        internal static void Write(AsciiGridWriter writer) => writer.WriteAsciiGrid();
    }
}
