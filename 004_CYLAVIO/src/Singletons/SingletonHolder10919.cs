using System.IO;

namespace Singletons
{
    internal static class SingletonHolder10919
    {
        internal static void CopyTo(Stream source, Stream destination) => source.CopyTo(destination);
    }
}
