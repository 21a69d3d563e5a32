namespace Singletons
{
    internal static class SingletonHolder873
    {
        internal static string Replace(string text, char oldChar, char newChar) => text.Replace(oldChar, newChar);
    }
}
