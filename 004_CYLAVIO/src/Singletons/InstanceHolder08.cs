using CYLAVIO.Models;

namespace Singletons
{
    internal static class InstanceHolder08
    {
        internal static double GetFactor(ref UnitAPU unit) => unit.APU;
    }
}
