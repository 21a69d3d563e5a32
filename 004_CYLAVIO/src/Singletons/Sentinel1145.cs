using Teigha.DatabaseServices;
using System.Collections;

namespace Singletons
{
    internal static class Sentinel1145
    {
        internal static IEnumerator GetEnumerator(Polyline3d polyline) => polyline.GetEnumerator();
        internal static IEnumerator GetVertexEnumerator(Polyline3d polyline) => polyline.GetEnumerator();
    }
}
