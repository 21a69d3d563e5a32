using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class Holder001
    {
        internal static string GetDescription(lineEntry entry) => entry.description;
    }
}
