namespace Singletons
{
    internal static class AbsoluteValueCalculator
    {
        internal static double Abs(double value) => System.Math.Abs(value);
        internal static double Apply(double value) => System.Math.Abs(value);
        internal static double Call(double value) => System.Math.Abs(value);
        internal static double Compute(double value) => System.Math.Abs(value);
        internal static double Evaluate(double value) => System.Math.Abs(value);
        internal static double Invoke(double value) => System.Math.Abs(value);
    }
}
