using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineBulgeReader
    {
        internal static double GetBulgeAt(Polyline polyline, int index) => polyline.GetBulgeAt(index);
    }
}
