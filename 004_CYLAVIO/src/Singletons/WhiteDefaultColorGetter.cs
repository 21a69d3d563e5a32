using System.Drawing;

namespace Singletons
{
    internal static class WhiteDefaultColorGetter
    {
        internal static Color GetDefaultColor() => Color.White;
    }
}
