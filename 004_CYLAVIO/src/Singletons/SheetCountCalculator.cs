using System.Collections.Generic;
using CYLAVIO;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SheetCountCalculator
    {
        internal static List<double> ComputeSheetCounts(Point3d lowerLeft, Point3d upperRight, double width, double height, ObjectId boundaryId) => GEOM.getSheetCount(lowerLeft, upperRight, width, height, boundaryId);
    }
}
