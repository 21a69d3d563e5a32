using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TagHolder
    {
        internal static void SetTag(AttributeDefinition definition, string tag) => definition.Tag = tag;
    }
}
