using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineLinetypeAndClosureReader
    {
        internal static string GetLinetype(Entity entity) => entity.Linetype;
        internal static bool IsClosed(Polyline polyline) => polyline.Closed;
    }
}
