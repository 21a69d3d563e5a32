namespace Singletons
{
    internal static class RedStatusBrushGetter
    {
        internal static System.Windows.Media.Brush GetInstance() => System.Windows.Media.Brushes.Red;
    }
}
