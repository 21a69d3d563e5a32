using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ArcMeasureReader
    {
        internal static double GetLength(Arc arc) => arc.Length;
        internal static double GetTotalAngle(Arc arc) => arc.TotalAngle;
        internal static double Measure(Arc arc) => arc.TotalAngle;
    }
}
