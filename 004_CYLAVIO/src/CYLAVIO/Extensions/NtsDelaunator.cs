using Teigha.Geometry;

namespace CYLAVIO.Extensions
{
    /// <summary>
    /// The tolerances and the no-data height that the NTS extensions compare with.
    /// </summary>
    public static class NtsDelaunator
    {
        public static double Tolerance => Teigha.Geometry.Tolerance.Global.EqualPoint;
        public static double Tolerance1 => Teigha.Geometry.Tolerance.Global.EqualPoint;
        // The height NTS_Extensions gives a point that no triangle holds.
        public const double DummyValueForTriangles = 4444;
    }
}
