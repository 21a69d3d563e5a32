using Teigha.Colors;

namespace Singletons
{
    internal static class ColorByAciChecker
    {
        internal static bool IsSet(Color color) => color.IsByAci;
    }
}
