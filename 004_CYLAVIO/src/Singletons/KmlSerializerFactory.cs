using SharpKml.Base;

namespace Singletons
{
    internal static class KmlSerializerFactory
    {
        internal static Serializer CreateSerializer() => new Serializer();
    }
}
