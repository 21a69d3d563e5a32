using System.IO.Compression;

namespace Singletons
{
    internal static class InstanceHolder1359
    {
        internal static ZipArchiveEntry CreateEntry(ZipArchive archive, string name) => archive.CreateEntry(name);
    }
}
