using CYLAVIO.Models;

namespace Singletons
{
    internal static class ProjectionKindReader
    {
        internal static string Invoke(Projection projection) => projection.projection;
    }
}
