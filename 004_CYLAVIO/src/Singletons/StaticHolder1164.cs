using System.Drawing;

namespace Singletons
{
    internal static class StaticHolder1164
    {
        internal static Color GetDefaultColor() => Color.White;
    }
}
