namespace Singletons
{
    internal static class SlotHolder076
    {
        // The message text in the current language, looked up in the translations EntryPoint reads.
        internal static string FormatValue(string text) => CYLAVIO.EntryPoint.readLangValue(text);
    }
}
