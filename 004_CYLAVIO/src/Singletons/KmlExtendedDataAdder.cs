using SharpKml.Dom;

namespace Singletons
{
    internal static class KmlExtendedDataAdder
    {
        internal static void AddData(ExtendedData extendedData, Data data) => extendedData.AddData(data);
    }
}
