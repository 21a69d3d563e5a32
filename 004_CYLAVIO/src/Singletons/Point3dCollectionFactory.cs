using Teigha.Geometry;

namespace Singletons
{
    internal static class Point3dCollectionFactory
    {
        internal static Point3dCollection Create() => new Point3dCollection();
        internal static Point3dCollection CreateCollection() => new Point3dCollection();
        internal static Point3dCollection CreatePointCollection() => new Point3dCollection();
        internal static Point3dCollection cb2603c5fecef6b8f9effeb25ba4bab3c() => new Point3dCollection();
    }
}
