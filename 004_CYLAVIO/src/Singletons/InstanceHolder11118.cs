using SharpKml.Dom;

namespace Singletons
{
    internal static class InstanceHolder11118
    {
        internal static Document CreateDocument() => new Document();
    }
}
