using SharpKml.Dom;

namespace Singletons
{
    internal static class InstanceHolder11618
    {
        internal static void AddData(ExtendedData extendedData, Data data) => extendedData.AddData(data);
    }
}
