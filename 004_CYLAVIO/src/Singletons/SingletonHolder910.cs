using System.IO;

namespace Singletons
{
    internal static class SingletonHolder910
    {
        internal static bool IsEndOfStream(StreamReader reader) => reader.EndOfStream;
    }
}
