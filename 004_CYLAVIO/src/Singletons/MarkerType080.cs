namespace Singletons
{
    internal static class MarkerType080
    {
        internal static int Compare(ref double value, double other) => value.CompareTo(other);
    }
}
