using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class AttributeCounter
    {
        internal static int GetCount(AttributeCollection attributes) => attributes.Count;
    }
}
