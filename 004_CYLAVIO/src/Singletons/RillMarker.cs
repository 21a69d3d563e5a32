namespace Singletons
{
    internal static class RillMarker
    {
        internal static double Invoke(double value) => System.Math.Floor(value);
    }
}
