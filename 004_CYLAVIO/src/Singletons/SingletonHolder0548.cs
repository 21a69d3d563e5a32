namespace Singletons
{
    internal static class SingletonHolder0548
    {
        internal static string Invoke(object value) => value.ToString();
    }
}
