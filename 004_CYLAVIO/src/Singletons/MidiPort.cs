namespace Singletons
{
    internal static class MidiPort
    {
        internal static double GetZ(NetTopologySuite.Geometries.Point point) => point.Z;
    }
}
