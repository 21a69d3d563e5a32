using CYLAVIO.Models.Carto;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SelfHolder077
    {
        internal static Point3d GetPosition(LabelAnchor anchor) => anchor.Point;
        internal static Point3d Invoke(LabelAnchor anchor) => anchor.Point;
    }
}
