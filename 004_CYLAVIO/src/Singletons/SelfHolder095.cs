namespace Singletons
{
    internal static class SelfHolder095
    {
        internal static double Invoke(long value) => System.Convert.ToDouble(value);
    }
}
