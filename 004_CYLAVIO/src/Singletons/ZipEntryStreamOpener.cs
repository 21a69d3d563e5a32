using System.IO.Compression;
using System.IO;

namespace Singletons
{
    internal static class ZipEntryStreamOpener
    {
        internal static Stream Open(ZipArchiveEntry entry) => entry.Open();
        internal static Stream OpenEntry(ZipArchiveEntry entry) => entry.Open();
    }
}
