using System.Windows.Media;

namespace Singletons
{
    internal static class TeighaColorConverter
    {
        internal static SolidColorBrush ToSolidColorBrush(Teigha.Colors.Color color) => new SolidColorBrush(Color.FromRgb(color.Red, color.Green, color.Blue));
    }
}
