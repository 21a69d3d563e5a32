using CYLAVIO.Models;

namespace Singletons
{
    internal static class ModelPointBulgeSetter
    {
        internal static void SetBulge(ModelPoint point, double bulge) => point.setBulge(bulge);
    }
}
