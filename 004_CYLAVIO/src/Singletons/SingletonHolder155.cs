namespace Singletons
{
    internal static class SingletonHolder155
    {
        internal static void Sleep(int milliseconds) => System.Threading.Thread.Sleep(milliseconds);
    }
}
