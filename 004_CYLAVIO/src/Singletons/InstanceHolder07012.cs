using System.IO;

namespace Singletons
{
    internal static class InstanceHolder07012
    {
        internal static StreamWriter CreateWriter(string path) => new StreamWriter(path);
    }
}
