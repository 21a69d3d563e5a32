using SharpKml.Base;
using SharpKml.Dom;

namespace Singletons
{
    internal static class InstanceHolder03910
    {
        internal static void Serialize(Serializer serializer, Element element) => serializer.Serialize(element);
    }
}
