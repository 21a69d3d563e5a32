namespace Singletons
{
    internal static class InstanceHolder0242
    {
        internal static void Close(System.Windows.Forms.Form form) => form.Close();
    }
}
