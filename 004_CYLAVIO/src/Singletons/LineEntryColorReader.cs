using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class LineEntryColorReader
    {
        internal static Teigha.Colors.Color GetColor(lineEntry entry) => entry.drawingColor;
    }
}
