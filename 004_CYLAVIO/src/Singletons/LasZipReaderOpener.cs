namespace Singletons
{
    internal static class LasZipReaderOpener
    {
        internal static void OpenReader(laszip.net.laszip_dll reader, string path, ref bool isCompressed) => reader.laszip_open_reader(path, ref isCompressed);
    }
}
