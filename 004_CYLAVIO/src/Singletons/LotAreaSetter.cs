using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class LotAreaSetter
    {
        internal static void SetArea(Lot lot, double length) => lot.area = length;
    }
}
