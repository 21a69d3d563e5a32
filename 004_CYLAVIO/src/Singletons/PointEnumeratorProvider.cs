using System.Collections;
using Teigha.Geometry;

namespace Singletons
{
    internal static class PointEnumeratorProvider
    {
        internal static IEnumerator GetEnumerator(Point3dCollection points) => points.GetEnumerator();
    }
}
