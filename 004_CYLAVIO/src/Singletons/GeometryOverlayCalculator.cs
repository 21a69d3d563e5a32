using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Overlay;
using NetTopologySuite.Operation.OverlayNG;

namespace Singletons
{
    internal static class GeometryOverlayCalculator
    {
        internal static Geometry Overlay(Geometry first, Geometry second, SpatialFunction operation, PrecisionModel precision) => OverlayNG.Overlay(first, second, operation, precision);
    }
}
