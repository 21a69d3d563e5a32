using System.Linq;
using CYLAVIO.Extensions;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class PolylineHullBuilder
    {
        // The convex hull of the polyline's vertices (the convex-hull-from-polyline command).
        internal static Geometry Build(Teigha.DatabaseServices.Polyline polyline) => new ConvexHull(polyline.get3DPointCollection().Cast<Teigha.Geometry.Point3d>().Select(p => new Coordinate(p.X, p.Y)).ToArray(), GeometryFactory.Default).GetConvexHull();
    }
}
