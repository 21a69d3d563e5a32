using SharpKml.Engine;
using SharpKml.Dom;

namespace Singletons
{
    internal static class InstanceHolder00512
    {
        internal static Element GetRoot(KmlFile kmlFile) => kmlFile.Root;
    }
}
