using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class Sentinel1344
    {
        internal static Teigha.Colors.Color GetColor(lineEntry entry) => entry.drawingColor;
    }
}
