using CYLAVIO.Models;

namespace Singletons
{
    internal static class ModelPointBulgeGetter
    {
        internal static double GetBulge(ModelPoint point) => point.bulge;
    }
}
