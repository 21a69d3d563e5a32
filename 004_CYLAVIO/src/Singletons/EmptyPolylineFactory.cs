using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EmptyPolylineFactory
    {
        internal static Polyline CreatePolyline() => new Polyline();
    }
}
