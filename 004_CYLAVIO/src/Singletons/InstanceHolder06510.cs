using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder06510
    {
        internal static void SetHorizontalMode(DBText text, TextHorizontalMode mode) => text.HorizontalMode = mode;
    }
}
