namespace Singletons
{
    internal static class SelfHolder018
    {
        internal static double Invoke(double value) => System.Math.Asin(value);
    }
}
