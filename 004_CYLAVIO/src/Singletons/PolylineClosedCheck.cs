using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineClosedCheck
    {
        internal static bool Check(Polyline polyline) => polyline.Closed;
    }
}
