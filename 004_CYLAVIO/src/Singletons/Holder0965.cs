using System.IO;

namespace Singletons
{
    internal static class Holder0965
    {
        internal static void Close(StreamWriter writer) => writer.Close();
    }
}
