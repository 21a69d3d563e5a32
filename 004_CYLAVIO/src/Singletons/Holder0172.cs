namespace Singletons
{
    internal static class Holder0172
    {
        internal static void SetCoordinate(SharpKml.Dom.Point point, SharpKml.Base.Vector coordinate) => point.Coordinate = coordinate;
    }
}
