using System.Drawing;

namespace Singletons
{
    internal static class StaticHolder067
    {
        internal static Color GetTransparent() => Color.Transparent;
    }
}
