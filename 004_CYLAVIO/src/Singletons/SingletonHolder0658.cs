namespace Singletons
{
    internal static class SingletonHolder0658
    {
        internal static void Apply(System.Windows.Controls.ContentControl control, string text) => control.Content = text;
    }
}
