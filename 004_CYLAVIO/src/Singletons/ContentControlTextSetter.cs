namespace Singletons
{
    internal static class ContentControlTextSetter
    {
        internal static void Apply(System.Windows.Controls.ContentControl control, string text) => control.Content = text;
    }
}
