namespace Singletons
{
    internal static class LasZipReaderFactory
    {
        internal static laszip.net.laszip_dll CreateReader() => laszip.net.laszip_dll.laszip_create();
    }
}
