namespace Singletons
{
    internal static class DoubleToInt32Rounder
    {
        internal static int Call(double value) => System.Convert.ToInt32(value);
        internal static int ToInt(double value) => System.Convert.ToInt32(value);
        internal static int ToInt32(double value) => System.Convert.ToInt32(value);
    }
}
