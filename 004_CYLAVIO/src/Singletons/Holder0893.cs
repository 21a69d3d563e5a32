using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Holder0893
    {
        internal static Point3d GetPosition(DBText text) => text.Position;
    }
}
