namespace Singletons
{
    internal static class KmlPointCoordinateSetter
    {
        internal static void SetCoordinate(SharpKml.Dom.Point point, SharpKml.Base.Vector coordinate) => point.Coordinate = coordinate;
    }
}
