using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class StaticHolder002
    {
        internal static double GetFirst(CutFillRecord record) => record.elevation;
    }
}
