using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class InstanceHolder0019
    {
        internal static void SetColorIndex(CartoSheet sheet, int colorIndex) => sheet.colorIndex = colorIndex;
    }
}
