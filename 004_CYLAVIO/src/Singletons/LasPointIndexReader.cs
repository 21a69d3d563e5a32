namespace Singletons
{
    internal static class LasPointIndexReader
    {
        internal static int ReadPoint(laszip.net.laszip_dll reader) => reader.laszip_read_point();
    }
}
