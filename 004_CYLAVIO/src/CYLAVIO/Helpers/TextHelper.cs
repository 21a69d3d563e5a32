using Singletons;

namespace CYLAVIO.Helpers
{
    public static class TextHelper
    {
        /// <summary>The message in the current language.</summary>
        public static string Format(string text) => SlotHolder076.FormatValue(text);
    }
}
