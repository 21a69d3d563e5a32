using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class AttributeDefinitionTagSetter
    {
        internal static void SetTag(AttributeDefinition definition, string tag) => definition.Tag = tag;
    }
}
