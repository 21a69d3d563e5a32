using CYLAVIO.Models.Carto;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class CartoSheetGridBuilder
    {
        internal static CartoSheet[,] GetSheetArray(Point3d bottomLeft, Point3d topRight, double width, double height, ObjectId boundaryId) => CYLAVIO.GEOM.getSheetPolygonsArray(bottomLeft, topRight, width, height, boundaryId);
    }
}
