using Teigha.Colors;

namespace Singletons
{
    internal static class PrismHolder
    {
        internal static bool IsSet(Color color) => color.IsByAci;
    }
}
