using System.IO;

namespace Singletons
{
    internal static class StaticHolder006
    {
        internal static StreamReader cb2603c5fecef6b8f9effeb25ba4bab3c(string path) => new StreamReader(path);
    }
}
