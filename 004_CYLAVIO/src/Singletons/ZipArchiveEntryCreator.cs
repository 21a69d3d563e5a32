using System.IO.Compression;

namespace Singletons
{
    internal static class ZipArchiveEntryCreator
    {
        internal static ZipArchiveEntry CreateEntry(ZipArchive archive, string name) => archive.CreateEntry(name);
    }
}
