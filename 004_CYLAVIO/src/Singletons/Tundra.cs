using CYLAVIO.BRIVOBEX;

namespace Singletons
{
    internal static class Tundra
    {
        // The licence decides: a missing key is not licensed.
        internal static bool Check(SCLKEY key) => key != null && key.getCheckSum();
    }
}
