using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class ElevationColorBlueSetter
    {
        internal static void SetBlue(ElevationColor color, byte blue) => color.B = blue;
    }
}
