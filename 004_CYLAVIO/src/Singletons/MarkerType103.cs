using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class MarkerType103
    {
        internal static void SetBlue(ElevationColor color, byte blue) => color.B = blue;
    }
}
