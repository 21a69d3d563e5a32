using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class RasterImageOrientationSetter
    {
        internal static void SetOrientation(RasterImage image, CoordinateSystem3d orientation) => image.Orientation = orientation;
    }
}
