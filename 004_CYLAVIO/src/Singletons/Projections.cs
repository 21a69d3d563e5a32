using CYLAVIO.Models;

namespace Singletons
{
    /// <summary>The projection's parameters under their short names, read from the project's Projection.</summary>
    internal static class Projections
    {
        internal static double a(Projection p) => p.getSemiMajorAxis();
        internal static double f(Projection p) => p.getInverseFlattening();
        internal static double b(Projection p) => p.GetSemiMinorAxis();
        internal static string trf(Projection p) => p.TRFName;
        internal static string ctype(Projection p) => p.getProjSys();
        internal static double lat_0(Projection p) => p.getOriginLatitude();
        internal static double lon_0(Projection p) => p.getCentralMeridian();
        internal static double x_0(Projection p) => p.getFalseEasting();
        internal static double toposfer(Projection p) => p.getFalseNorthing();
        internal static double lat_ts(Projection p) => p.getLSP1();
    }
}
