using Teigha.Colors;

namespace Singletons
{
    internal static class AciColorFactory
    {
        internal static Color FromColorIndex(ColorMethod method, short index) => Color.FromColorIndex(method, index);
    }
}
