using LanlaZa.ApplicationServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class DrawingInsBaseReader
    {
        internal static Point3d GetInsertionPoint(Document document) => document.Database.Insbase;
    }
}
