namespace Singletons
{
    internal static class SingletonHolder1248
    {
        internal static System.Windows.Media.Brush GetInstance() => System.Windows.Media.Brushes.Red;
    }
}
