namespace CYLAVIO.Views
{
    // The views name their captions by key through this lookup. The project ships no
    // translation table, so a lookup finds no entry and the caption is the key itself.

    public static class LanguageManager
    {
        public static string GetString(string key) => key;
    }

    public static class Translator
    {
        public static string Translate(string key) => LanguageManager.GetString(key);
    }
}
