using System.Drawing;

namespace Singletons
{
    internal static class TransparentColorGetter
    {
        internal static Color GetTransparent() => Color.Transparent;
    }
}
