using CYLAVIO.Models;

namespace Singletons
{
    internal static class ShapeExportUnitReader
    {
        internal static UnitLANNODEX GetUnit(ShapeExportModel model) => model.Unit;
    }
}
