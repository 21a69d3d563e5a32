namespace Singletons
{
    internal static class LasZipReaderCloser
    {
        internal static void CloseReader(laszip.net.laszip_dll reader) => reader.laszip_close_reader();
    }
}
