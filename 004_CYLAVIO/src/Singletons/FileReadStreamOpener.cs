using System.IO;

namespace Singletons
{
    internal static class FileReadStreamOpener
    {
        internal static FileStream OpenRead(string path) => File.OpenRead(path);
    }
}
