using Teigha.Geometry;

namespace Singletons
{
    internal static class PointEnumeratorProvider
    {
        internal static System.Collections.IEnumerator GetEnumerator(Point3dCollection points) => points.GetEnumerator();
    }
}
