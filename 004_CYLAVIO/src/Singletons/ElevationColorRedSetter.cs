using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class ElevationColorRedSetter
    {
        internal static void SetRed(ElevationColor color, byte value) => color.R = value;
    }
}
