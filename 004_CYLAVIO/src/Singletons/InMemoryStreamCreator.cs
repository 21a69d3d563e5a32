using System.IO;

namespace Singletons
{
    internal static class InMemoryStreamCreator
    {
        internal static MemoryStream CreateMemoryStream() => new MemoryStream();
    }
}
