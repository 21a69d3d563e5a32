namespace Singletons
{
    internal static class SingletonHolder0110
    {
        internal static double GetZ(OSGeo.OGR.Geometry geometry, int index) => geometry.GetZ(index);
    }
}
