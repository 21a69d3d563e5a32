using CYLAVIO.Models;

namespace Singletons
{
    internal static class AreaUnitFactorReader
    {
        internal static double GetFactor(ref UnitAPU unit) => unit.APU;
    }
}
