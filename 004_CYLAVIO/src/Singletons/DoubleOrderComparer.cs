namespace Singletons
{
    internal static class DoubleOrderComparer
    {
        internal static int Compare(ref double value, double other) => value.CompareTo(other);
    }
}
