using System.IO;
using System.IO.Compression;

namespace Singletons
{
    internal static class ZipArchiveFactory
    {
        internal static ZipArchive CreateArchive(Stream stream, ZipArchiveMode mode) => new ZipArchive(stream, mode);
        internal static ZipArchive CreateZipArchive(Stream stream, ZipArchiveMode mode) => new ZipArchive(stream, mode);
    }
}
