using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class AsciiGridOutputWriter
    {
        internal static void Write(AsciiGridWriter writer) => writer.WriteAsciiGrid();
    }
}
