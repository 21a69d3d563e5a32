/*
 * Static read-only WPF style values: a button corner radius of 3, a white background brush and a
 * gray border color.
 */
namespace CYLAVIO.Helpers
{
    public partial class Style_Helper
    {
        public Style_Helper()
        {
        }

        public static double ButtonCornerRadius => 3;
        public static System.Windows.Media.Brush Background_01 => System.Windows.Media.Brushes.White;
        public static System.Windows.Media.Color ButtonBorder => System.Windows.Media.Colors.Gray;
    }
}
