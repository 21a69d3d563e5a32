using CYLAVIO.Models;

namespace Singletons
{
    internal static class ProjectionOriginLatitudeReader
    {
        internal static double Invoke(Projection projection) => projection.latOfOrigin;
    }
}
