using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class SlotHolder125
    {
        internal static GeometryFactory CreateFactory() => new GeometryFactory();
    }
}
