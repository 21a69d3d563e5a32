using System.Collections.Generic;

namespace CYLAVIO.Views
{
    // The views name their captions by key through these lookups. The project ships no
    // translation table, so a lookup finds no entry and the caption is the key itself.

    public static class LanguageManager
    {
        public static string GetString(string key) => key;
    }

    public static class LangEngine
    {
        public static string getString(string key) => key;
    }

    public static class Translator
    {
        public static string Translate(string key) => key;
    }

    public static class LocalizationHelper
    {
        public static string GetString(string key) => key;
    }

    public static class LanguageHelper
    {
        public static string Translate(string key) => key;
    }

    public static class AllLanguages
    {
        public static string GetString(string key) => key;
    }

    public static class TranslationService
    {
        public static string Translate(string key) => key;
    }

    public static class LanguageConfig
    {
        /// <summary>The captions of the current language, each key standing for itself.</summary>
        public static CaptionTable GetCurrentConfig() => new CaptionTable();
    }

    public class CaptionTable
    {
        public string this[string key] => key;
    }
}
