using Teigha.Colors;

namespace Singletons
{
    internal static class SingletonHolder1134
    {
        internal static Color FromColorIndex(ColorMethod method, short index) => Color.FromColorIndex(method, index);
    }
}
