namespace Singletons
{
    internal static class AngleTangentCalculator
    {
        internal static double Apply(double angle) => System.Math.Tan(angle);
        internal static double Compute(double angle) => System.Math.Tan(angle);
        internal static double Invoke(double angle) => System.Math.Tan(angle);
        internal static double Tan(double angle) => System.Math.Tan(angle);
    }
}
