using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineLengthMeasurer
    {
        internal static double GetLength(Polyline polyline) => polyline.Length;
        internal static double GetValue(Polyline polyline) => polyline.Length;
        internal static double Invoke(Polyline polyline) => polyline.Length;
        internal static double Measure(Polyline polyline) => polyline.Length;
    }
}
