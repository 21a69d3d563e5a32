namespace Singletons
{
    internal static class SeparatorCharsConverter
    {
        internal static char[] ToSeparators(string separators) => separators.ToCharArray();
    }
}
