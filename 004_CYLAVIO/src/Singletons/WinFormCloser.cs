namespace Singletons
{
    internal static class WinFormCloser
    {
        internal static void Close(System.Windows.Forms.Form form) => form.Close();
    }
}
