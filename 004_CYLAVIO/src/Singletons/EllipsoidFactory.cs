using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class EllipsoidFactory
    {
        internal static Ellipsoid CreateEllipsoid(double semiMajorAxis, double flattening) => new Ellipsoid(semiMajorAxis, flattening);
    }
}
