namespace Singletons
{
    internal static class MessageBoxShower
    {
        internal static void Invoke(string text) => System.Windows.Forms.MessageBox.Show(text);
        internal static void Show(string text) => System.Windows.Forms.MessageBox.Show(text);
    }
}
