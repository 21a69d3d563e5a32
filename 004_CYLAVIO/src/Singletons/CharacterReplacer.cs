namespace Singletons
{
    internal static class CharacterReplacer
    {
        internal static string Replace(string text, char oldChar, char newChar) => text.Replace(oldChar, newChar);
    }
}
