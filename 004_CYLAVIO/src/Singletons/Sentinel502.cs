using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class Sentinel502
    {
        internal static string GetLabelText(shpPolyLine polyLine) => polyLine.label;
    }
}
