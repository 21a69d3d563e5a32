using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineClosureLinetypeSetter
    {
        internal static void SetClosed(Polyline polyline, bool closed) => polyline.Closed = closed;
        internal static void SetLinetype(Entity entity, string linetype) => entity.Linetype = linetype;
        internal static void c1a8c568b5b03345b26cc839fbae76844(Polyline polyline, bool closed) => polyline.Closed = closed;
    }
}
