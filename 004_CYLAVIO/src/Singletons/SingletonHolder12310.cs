using CYLAVIO.Models;

namespace Singletons
{
    internal static class SingletonHolder12310
    {
        internal static void Apply(ModelPoint point, double bulge) => point.bulge = bulge;
    }
}
