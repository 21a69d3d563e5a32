using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class LineToLineStringConverter
    {
        internal static LineString ToLineString(Teigha.DatabaseServices.Line line) => new LineString(new[] { new CoordinateZ(line.StartPoint.X, line.StartPoint.Y, line.StartPoint.Z), new CoordinateZ(line.EndPoint.X, line.EndPoint.Y, line.EndPoint.Z) });
    }
}
