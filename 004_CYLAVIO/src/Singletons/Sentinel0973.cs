using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Sentinel0973
    {
        internal static double GetLength(Polyline polyline) => polyline.Length;
        internal static double GetValue(Polyline polyline) => polyline.Length;
        internal static double Invoke(Polyline polyline) => polyline.Length;
        internal static double Measure(Polyline polyline) => polyline.Length;
    }
}
