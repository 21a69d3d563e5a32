namespace Singletons
{
    internal static class ObjectToTextConverter
    {
        internal static string Invoke(object value) => value.ToString();
    }
}
