using System.IO;

namespace Singletons
{
    internal static class SingletonHolder0197
    {
        internal static MemoryStream CreateMemoryStream() => new MemoryStream();
    }
}
