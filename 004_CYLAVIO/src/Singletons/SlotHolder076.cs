namespace Singletons
{
    internal static class SlotHolder076
    {
        // The message text goes through the project's translation lookup.
        internal static string FormatValue(string text) => Language.tr(text);
    }
}
