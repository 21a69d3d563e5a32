namespace Singletons
{
    internal static class ThreadSleeper
    {
        internal static void Sleep(int milliseconds) => System.Threading.Thread.Sleep(milliseconds);
    }
}
