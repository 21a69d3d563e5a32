using System.Collections.Generic;
using CYLAVIO.Models.Carto;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class CartoSheetPolygonBuilder
    {
        internal static List<CartoSheet> GetSheets(Point3d bottomLeft, Point3d topRight, double width, double height, ObjectId boundaryId) => CYLAVIO.GEOM.getSheetPolygons(bottomLeft, topRight, width, height, boundaryId);
    }
}
