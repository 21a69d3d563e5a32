using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class AttributeTagGetter
    {
        internal static string GetTag(AttributeReference attribute) => attribute.Tag;
    }
}
