using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class DbTextPositionReader
    {
        internal static Point3d GetPosition(DBText text) => text.Position;
    }
}
