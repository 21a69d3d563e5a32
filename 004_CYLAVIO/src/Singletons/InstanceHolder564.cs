using CYLAVIO.Models;

namespace Singletons
{
    internal static class InstanceHolder564
    {
        internal static double Invoke(Projection projection) => projection.latOfOrigin;
    }
}
