using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class Singleton91
    {
        internal static void SetLength(Lot lot, double length) => lot.area = length;
    }
}
