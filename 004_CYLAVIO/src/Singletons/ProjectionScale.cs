using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class ProjectionScale
    {
        /// <summary>The projection's grid scale factor at the point (as GEODIST_SP reads it).</summary>
        public static double CalcDistance(this Projection proj, double x, double y, double z) => proj.getGridScaleFactor(new projXY(x, y, z));
    }
}
