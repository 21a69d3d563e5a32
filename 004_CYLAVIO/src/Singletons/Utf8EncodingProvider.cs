using System.Text;

namespace Singletons
{
    internal static class Utf8EncodingProvider
    {
        internal static Encoding GetEncoding() => Encoding.UTF8;
    }
}
