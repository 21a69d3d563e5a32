using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShpFieldNameGetter
    {
        internal static string GetName(shpField field) => field.name;
    }
}
