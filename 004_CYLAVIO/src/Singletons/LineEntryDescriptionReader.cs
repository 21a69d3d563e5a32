using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class LineEntryDescriptionReader
    {
        internal static string GetDescription(lineEntry entry) => entry.description;
    }
}
