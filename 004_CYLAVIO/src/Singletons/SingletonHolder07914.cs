using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder07914
    {
        internal static double GetNorthing(offElv point) => point.y;
    }
}
