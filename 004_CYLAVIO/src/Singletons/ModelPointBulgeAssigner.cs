using CYLAVIO.Models;

namespace Singletons
{
    internal static class ModelPointBulgeAssigner
    {
        internal static void Apply(ModelPoint point, double bulge) => point.bulge = bulge;
    }
}
