using System.IO;

namespace Singletons
{
    internal static class StaticHolder0066
    {
        internal static StreamWriter CreateWriter(Stream stream) => new StreamWriter(stream);
    }
}
