using SharpKml.Dom;

namespace Singletons
{
    internal static class Rampart
    {
        internal static void SetId(Style style, string id) => style.Id = id;
    }
}
