using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class LineEntryLinetypeScaleReader
    {
        internal static double GetLinetypeScale(lineEntry entry) => entry.lineTypeScale;
    }
}
