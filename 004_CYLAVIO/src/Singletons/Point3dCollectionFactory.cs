using Teigha.Geometry;

namespace Singletons
{
    internal static class Point3dCollectionFactory
    {
        internal static Point3dCollection Create() => new Point3dCollection();
        internal static Point3dCollection CreateCollection() => new Point3dCollection();
        internal static Point3dCollection CreatePointCollection() => new Point3dCollection();
    }
}
