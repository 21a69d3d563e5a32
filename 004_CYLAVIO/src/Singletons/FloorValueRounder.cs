namespace Singletons
{
    internal static class FloorValueRounder
    {
        internal static double Invoke(double value) => System.Math.Floor(value);
    }
}
