using CYLAVIO.Models;

namespace Singletons
{
    internal static class SingletonHolder723
    {
        internal static void SetBulge(ModelPoint point, double bulge) => point.setBulge(bulge);
    }
}
