using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class TiffPointFactory
    {
        internal static TiffPoint Create(double x, double y, double z) => new TiffPoint(x, y, z);
    }
}
