using CYLAVIO.Models;

namespace Singletons
{
    internal static class InstanceHolder404
    {
        internal static string Invoke(Projection projection) => projection.projection;
    }
}
