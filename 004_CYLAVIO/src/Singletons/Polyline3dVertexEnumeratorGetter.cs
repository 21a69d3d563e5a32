using Teigha.DatabaseServices;
using System.Collections;

namespace Singletons
{
    internal static class Polyline3dVertexEnumeratorGetter
    {
        internal static IEnumerator GetEnumerator(Polyline3d polyline) => polyline.GetEnumerator();
        internal static IEnumerator GetVertexEnumerator(Polyline3d polyline) => polyline.GetEnumerator();
    }
}
