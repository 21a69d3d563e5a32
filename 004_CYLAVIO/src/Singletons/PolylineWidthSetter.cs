using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineWidthSetter
    {
        internal static void SetConstantWidth(Polyline polyline, double width) => polyline.ConstantWidth = width;
    }
}
