using System.Windows.Media;

namespace Singletons
{
    internal static class SolidBrushFactory
    {
        internal static Brush CreateBrush(Color color) => new SolidColorBrush(color);
    }
}
