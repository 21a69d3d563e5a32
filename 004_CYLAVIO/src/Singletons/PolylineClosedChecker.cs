using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineClosedChecker
    {
        internal static bool Check(Polyline polyline) => polyline.Closed;
    }
}
