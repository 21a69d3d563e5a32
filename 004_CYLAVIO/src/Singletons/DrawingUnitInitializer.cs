using CYLAVIO.Models;

namespace Singletons
{
    internal static class DrawingUnitInitializer
    {
        internal static void Initialize(ref UnitLANNODEX unit, string name, double factor) => unit = new UnitLANNODEX(name, factor);
        internal static void SetUnit(ref UnitLANNODEX unit, string name, double factor) => unit = new UnitLANNODEX(name, factor);
    }
}
