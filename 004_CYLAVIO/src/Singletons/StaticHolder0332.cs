using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class StaticHolder0332
    {
        internal static Polyline CreatePolyline() => new Polyline();
    }
}
