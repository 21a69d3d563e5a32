using CYLAVIO.Models;

namespace Singletons
{
    internal static class ProjectionCentralMeridianReader
    {
        internal static double Invoke(Projection projection) => projection.centerMeridian;
    }
}
