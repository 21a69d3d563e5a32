using System.IO;

namespace Singletons
{
    internal static class SingletonHolder910
    {
        internal static bool c1a8c568b5b03345b26cc839fbae76844(StreamReader reader) => reader.EndOfStream;
    }
}
