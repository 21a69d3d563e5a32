using SharpKml.Base;
using SharpKml.Dom;

namespace Singletons
{
    internal static class KmlElementSerializer
    {
        internal static void Serialize(Serializer serializer, Element element) => serializer.Serialize(element);
    }
}
