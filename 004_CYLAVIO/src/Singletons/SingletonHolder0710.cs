namespace Singletons
{
    internal static class SingletonHolder0710
    {
        internal static laszip.net.laszip_dll CreateReader() => laszip.net.laszip_dll.laszip_create();
    }
}
