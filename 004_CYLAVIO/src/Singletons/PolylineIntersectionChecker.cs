using Teigha.DatabaseServices;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class PolylineIntersectionChecker
    {
        internal static bool Intersects(Polyline first, Polyline second) => first.doesIntersect(second);
    }
}
