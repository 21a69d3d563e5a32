using CYLAVIO.Models.Carto;
using Teigha.Geometry;

namespace Singletons
{
    internal static class LabelAnchorFactory
    {
        internal static LabelAnchor Call(Point3d point) => new LabelAnchor(point);
        internal static LabelAnchor CreateAnchor(Point3d point) => new LabelAnchor(point);
    }
}
