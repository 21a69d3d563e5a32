using System.IO;

namespace Singletons
{
    internal static class SingletonHolder1159
    {
        internal static FileStream OpenRead(string path) => File.OpenRead(path);
    }
}
