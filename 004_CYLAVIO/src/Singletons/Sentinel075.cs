using OSGeo.OGR;

namespace Singletons
{
    internal static class Sentinel075
    {
        internal static Driver GetDriverByName(string name) => Ogr.GetDriverByName(name);
    }
}
