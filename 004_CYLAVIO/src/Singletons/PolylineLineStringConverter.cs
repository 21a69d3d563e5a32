using Teigha.DatabaseServices;
using System.Linq;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class PolylineLineStringConverter
    {
        // The polyline's vertices, in order, as a line string (a closed polyline ends where it starts).
        internal static LineString ToLineString(Polyline polyline)
        {
            var coordinates = Enumerable.Range(0, polyline.NumberOfVertices).Select(i => new Coordinate(polyline.GetPoint2dAt(i).X, polyline.GetPoint2dAt(i).Y)).ToList();
            if (polyline.Closed && coordinates.Count > 0) coordinates.Add(coordinates[0].Copy());
            return new LineString(coordinates.ToArray());
        }
    }
}
