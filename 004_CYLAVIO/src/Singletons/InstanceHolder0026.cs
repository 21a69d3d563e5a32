using CYLAVIO.Models;

namespace Singletons
{
    internal static class InstanceHolder0026
    {
        internal static double Invoke(Projection projection) => projection.scaleFactor;
    }
}
