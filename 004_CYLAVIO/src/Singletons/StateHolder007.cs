using System.IO;

namespace Singletons
{
    internal static class StateHolder007
    {
        internal static string Call(StreamReader reader) => reader.ReadToEnd();
        internal static string ReadToEnd(StreamReader reader) => reader.ReadToEnd();
    }
}
