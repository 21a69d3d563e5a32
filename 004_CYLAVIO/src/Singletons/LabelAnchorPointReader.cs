using CYLAVIO.Models.Carto;
using Teigha.Geometry;

namespace Singletons
{
    internal static class LabelAnchorPointReader
    {
        internal static Point3d GetPosition(LabelAnchor anchor) => anchor.Point;
        internal static Point3d Invoke(LabelAnchor anchor) => anchor.Point;
    }
}
