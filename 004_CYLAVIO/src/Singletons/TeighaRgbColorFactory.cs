using Teigha.Colors;

namespace Singletons
{
    internal static class TeighaRgbColorFactory
    {
        internal static Color FromRgb(byte red, byte green, byte blue) => Color.FromRgb(red, green, blue);
    }
}
