using System.IO;

namespace Singletons
{
    internal static class StreamCopier
    {
        internal static void CopyTo(Stream source, Stream destination) => source.CopyTo(destination);
    }
}
