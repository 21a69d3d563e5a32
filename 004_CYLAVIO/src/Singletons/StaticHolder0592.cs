using CYLAVIO.Models;

namespace Singletons
{
    internal static class StaticHolder0592
    {
        internal static double GetBulge(ModelPoint point) => point.bulge;
    }
}
