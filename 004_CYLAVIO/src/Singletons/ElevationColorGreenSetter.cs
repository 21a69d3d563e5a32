using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class ElevationColorGreenSetter
    {
        internal static void SetGreen(ElevationColor color, byte value) => color.G = value;
    }
}
