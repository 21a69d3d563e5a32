using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineClosureLinetypeSetter
    {
        internal static void SetClosed(Polyline polyline, bool closed) => polyline.Closed = closed;
        internal static void SetLinetype(Entity entity, string linetype) => entity.Linetype = linetype;
    }
}
