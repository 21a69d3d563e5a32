using System.Collections.Generic;
using CYLAVIO.Models.Cadaster;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ParcelCutLineBuilder
    {
        internal static List<CutLine> GetCutLines(SP_Polyline parcel, Point3dCollection points, double angle) => parcel.getPolylinesAtPoints(points, angle);
    }
}
