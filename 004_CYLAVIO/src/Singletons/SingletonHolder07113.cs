namespace Singletons
{
    internal static class SingletonHolder07113
    {
        internal static void CloseReader(laszip.net.laszip_dll reader) => reader.laszip_close_reader();
    }
}
