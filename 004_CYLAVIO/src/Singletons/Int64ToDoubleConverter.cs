namespace Singletons
{
    internal static class Int64ToDoubleConverter
    {
        internal static double Invoke(long value) => System.Convert.ToDouble(value);
    }
}
