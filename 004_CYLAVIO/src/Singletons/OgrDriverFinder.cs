using OSGeo.OGR;

namespace Singletons
{
    internal static class OgrDriverFinder
    {
        internal static Driver GetDriverByName(string name) => Ogr.GetDriverByName(name);
    }
}
