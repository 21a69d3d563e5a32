using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SharedHolder039
    {
        internal static Point3d GetPosition(DBText text) => text.Position;
    }
}
