namespace Singletons
{
    internal static class CeilingRounder
    {
        internal static double Apply(double value) => System.Math.Ceiling(value);
        internal static double Call(double value) => System.Math.Ceiling(value);
        internal static double Ceiling(double value) => System.Math.Ceiling(value);
        internal static double Evaluate(double value) => System.Math.Ceiling(value);
        internal static double Floor(double value) => System.Math.Floor(value);
        internal static double Round(double value) => System.Math.Round(value);
    }
}
