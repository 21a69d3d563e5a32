using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LineAngleReader
    {
        internal static double GetAngle(Line line) => line.Angle;
        // The label rotation is set from this value as it is, so it stays the line's angle in radians.
        internal static double Invoke(Line line) => line.Angle;
    }
}
