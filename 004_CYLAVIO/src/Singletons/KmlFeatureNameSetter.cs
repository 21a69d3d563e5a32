using SharpKml.Dom;

namespace Singletons
{
    internal static class KmlFeatureNameSetter
    {
        internal static void SetName(Feature feature, string name) => feature.Name = name;
    }
}
