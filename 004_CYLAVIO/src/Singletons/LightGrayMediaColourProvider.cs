namespace Singletons
{
    internal static class LightGrayMediaColourProvider
    {
        internal static System.Windows.Media.Color GetValue() => System.Windows.Media.Colors.LightGray;
    }
}
