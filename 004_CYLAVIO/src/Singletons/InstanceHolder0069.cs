using CYLAVIO.Models;

namespace Singletons
{
    internal static class InstanceHolder0069
    {
        internal static double GetFactor(ref UnitLANNODEX unit) => unit.LANNODEX;
        internal static double Invoke(ref UnitLANNODEX unit) => unit.LANNODEX;
    }
}
