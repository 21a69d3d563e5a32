using SharpKml.Dom;

namespace Singletons
{
    internal static class KmlStyleIdSetter
    {
        internal static void SetId(Style style, string id) => style.Id = id;
    }
}
