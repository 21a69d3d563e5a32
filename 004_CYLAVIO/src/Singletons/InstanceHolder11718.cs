using SharpKml.Base;

namespace Singletons
{
    internal static class InstanceHolder11718
    {
        internal static Serializer CreateSerializer() => new Serializer();
    }
}
