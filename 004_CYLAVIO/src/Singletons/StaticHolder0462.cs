using System.Windows.Media;

namespace Singletons
{
    internal static class StaticHolder0462
    {
        internal static Brush CreateBrush(Color color) => new SolidColorBrush(color);
    }
}
