using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Polyline3dClosedChecker
    {
        internal static bool IsClosed(Polyline3d polyline) => polyline.Closed;
    }
}
