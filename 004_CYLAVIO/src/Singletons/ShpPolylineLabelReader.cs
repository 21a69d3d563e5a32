using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShpPolylineLabelReader
    {
        internal static string GetLabelText(shpPolyLine polyLine) => polyLine.label;
    }
}
