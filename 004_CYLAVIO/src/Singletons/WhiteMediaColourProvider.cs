namespace Singletons
{
    internal static class WhiteMediaColourProvider
    {
        internal static System.Windows.Media.Color GetValue() => System.Windows.Media.Colors.White;
    }
}
