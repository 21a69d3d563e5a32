using CYLAVIO.Models;

namespace Singletons
{
    internal static class MeasureUnitNameReader
    {
        internal static string GetName(ref UnitLANNODEX unit) => unit.unitname;
        internal static string GetUnitName(ref UnitLANNODEX unit) => unit.unitname;
        internal static string Invoke(ref UnitLANNODEX unit) => unit.unitname;
        internal static string ToText(ref UnitLANNODEX unit) => unit.unitname;
    }
}
