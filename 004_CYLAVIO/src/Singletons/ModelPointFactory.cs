using CYLAVIO.Models;

namespace Singletons
{
    internal static class ModelPointFactory
    {
        internal static ModelPoint CreatePoint(double x, double y, double z) => new ModelPoint(x, y, z);
    }
}
