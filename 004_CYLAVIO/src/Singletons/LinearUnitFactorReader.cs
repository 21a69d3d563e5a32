using CYLAVIO.Models;

namespace Singletons
{
    internal static class LinearUnitFactorReader
    {
        internal static double GetFactor(ref UnitLANNODEX unit) => unit.LANNODEX;
        internal static double Invoke(ref UnitLANNODEX unit) => unit.LANNODEX;
    }
}
