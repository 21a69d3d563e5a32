using System.Windows.Media;

namespace CYLAVIO.Views
{
    /// <summary>The colours the views paint their controls with.</summary>
    public static class ColourHelper
    {
        public static Color SPWhite() => Colors.White;
        public static Color SPLightBlue() => Colors.LightBlue;
    }
}
