using LanlaZa.ApplicationServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class InstanceHolder0074
    {
        internal static Point3d GetInsertionPoint(Document document) => document.Database.Insbase;
    }
}
