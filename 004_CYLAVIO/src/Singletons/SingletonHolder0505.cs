namespace Singletons
{
    internal static class SingletonHolder0505
    {
        internal static System.Windows.Media.Color GetValue() => System.Windows.Media.Colors.White;
    }
}
