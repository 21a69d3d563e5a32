namespace Singletons
{
    internal static class KmlVectorFactory
    {
        internal static SharpKml.Base.Vector CreateVector(double latitude, double longitude, double altitude) => new SharpKml.Base.Vector(latitude, longitude, altitude);
    }
}
