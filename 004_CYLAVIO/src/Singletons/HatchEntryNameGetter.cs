using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class HatchEntryNameGetter
    {
        internal static string GetName(HatchEntry entry) => entry.HatchName;
    }
}
