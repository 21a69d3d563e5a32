using System.Collections.Generic;
using CYLAVIO.Models.KML;
using Teigha.Geometry;

namespace Singletons
{
    internal static class KmlPolyFactory
    {
        internal static KMLPoly CreateKmlPoly(List<Point3d> points) => new KMLPoly(points);
    }
}
