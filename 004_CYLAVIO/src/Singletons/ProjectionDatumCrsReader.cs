using CYLAVIO.Models;
namespace Singletons
{
    internal static class ProjectionDatumCrsReader
    {
        internal static string GetDatum(Projection projection) => projection.datum;
        internal static string GetCrsWkt(Projection projection) => projection.getCRSWkt();
    }
}
