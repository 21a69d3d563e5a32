using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineVertexCounter
    {
        internal static int GetNumberOfVertices(Polyline polyline) => polyline.NumberOfVertices;
        internal static int GetVertexCount(Polyline polyline) => polyline.NumberOfVertices;
        internal static int Invoke(Polyline polyline) => polyline.NumberOfVertices;
    }
}
