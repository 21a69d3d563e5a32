using System.IO;

namespace Singletons
{
    internal static class StaticHolder006
    {
        internal static StreamReader OpenReader(string path) => new StreamReader(path);
    }
}
