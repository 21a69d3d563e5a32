namespace Singletons
{
    internal static class SingletonHolder0959
    {
        internal static System.Windows.Media.Color GetValue() => System.Windows.Media.Colors.LightGray;
    }
}
