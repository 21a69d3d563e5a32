using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class StateHolder79
    {
        internal static string GetName(shpField field) => field.name;
    }
}
