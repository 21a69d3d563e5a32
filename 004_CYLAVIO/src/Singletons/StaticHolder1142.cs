using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class StaticHolder1142
    {
        internal static void SetGreen(ElevationColor color, byte value) => color.G = value;
    }
}
