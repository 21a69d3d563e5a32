using SharpKml.Dom;

namespace Singletons
{
    internal static class StaticHolder0422
    {
        internal static void SetName(Feature feature, string name) => feature.Name = name;
    }
}
