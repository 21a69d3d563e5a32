using SharpKml.Dom;

namespace Singletons
{
    internal static class InstanceHolder0176
    {
        internal static void SetName(Data data, string name) => data.Name = name;
    }
}
