using SharpKml.Engine;
using SharpKml.Dom;

namespace Singletons
{
    internal static class KmlFileRootReader
    {
        internal static Element GetRoot(KmlFile kmlFile) => kmlFile.Root;
    }
}
