namespace Singletons
{
    internal static class DoubleFloorRounder
    {
        internal static double Apply(double value) => System.Math.Floor(value);
        internal static double Call(double value) => System.Math.Floor(value);
        internal static double Evaluate(double value) => System.Math.Floor(value);
        internal static double Floor(double value) => System.Math.Floor(value);
        internal static double Invoke(double value) => System.Math.Floor(value);
        internal static double Round(double value) => System.Math.Round(value);
    }
}
