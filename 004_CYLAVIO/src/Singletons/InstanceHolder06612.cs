using CYLAVIO.Models;

namespace Singletons
{
    internal static class InstanceHolder06612
    {
        internal static UnitLANNODEX GetUnit(ShapeExportModel model) => model.Unit;
    }
}
