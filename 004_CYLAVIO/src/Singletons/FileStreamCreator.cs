using System.IO;

namespace Singletons
{
    internal static class FileStreamCreator
    {
        internal static FileStream CreateFileStream(string path, FileMode mode) => new FileStream(path, mode);
        internal static FileStream OpenFile(string path, FileMode mode) => new FileStream(path, mode);
    }
}
