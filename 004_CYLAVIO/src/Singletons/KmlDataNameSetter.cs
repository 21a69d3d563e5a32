using SharpKml.Dom;

namespace Singletons
{
    internal static class KmlDataNameSetter
    {
        internal static void SetName(Data data, string name) => data.Name = name;
    }
}
