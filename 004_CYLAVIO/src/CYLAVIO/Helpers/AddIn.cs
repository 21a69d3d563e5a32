namespace CYLAVIO
{
    /// <summary>The add-in's captions by key, handed on to the views' LanguageManager.</summary>
    public static class AddIn
    {
        public static class Locale
        {
            public static string GetTextLanguage(string key) => CYLAVIO.Views.LanguageManager.GetString(key);
        }
    }
}
