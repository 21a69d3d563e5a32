using System.Text;

namespace Singletons
{
    internal static class MoorMarker
    {
        internal static Encoding GetEncoding() => Encoding.UTF8;
    }
}
