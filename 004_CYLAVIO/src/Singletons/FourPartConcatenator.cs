namespace Singletons
{
    internal static class FourPartConcatenator
    {
        internal static string Concat(object first, object second, object third, object fourth) => string.Concat(first, second, third, fourth);
    }
}
