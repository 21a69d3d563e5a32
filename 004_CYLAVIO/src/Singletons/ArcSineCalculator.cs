namespace Singletons
{
    internal static class ArcSineCalculator
    {
        internal static double Invoke(double value) => System.Math.Asin(value);
    }
}
