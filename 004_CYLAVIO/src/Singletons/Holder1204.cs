using Teigha.Colors;

namespace Singletons
{
    internal static class Holder1204
    {
        internal static Color FromRgb(byte red, byte green, byte blue) => Color.FromRgb(red, green, blue);
    }
}
