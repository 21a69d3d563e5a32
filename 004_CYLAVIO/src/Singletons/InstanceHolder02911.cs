using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder02911
    {
        internal static double GetBulgeAt(Polyline polyline, int index) => polyline.GetBulgeAt(index);
    }
}
