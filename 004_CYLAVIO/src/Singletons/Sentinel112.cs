using Teigha.DatabaseServices;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class Sentinel112
    {
        internal static bool Intersects(Polyline first, Polyline second) => first.doesIntersect(second);
    }
}
