using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TextHorizontalModeSetter
    {
        internal static void SetHorizontalMode(DBText text, TextHorizontalMode mode) => text.HorizontalMode = mode;
    }
}
