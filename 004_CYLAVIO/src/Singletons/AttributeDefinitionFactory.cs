using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class AttributeDefinitionFactory
    {
        internal static AttributeDefinition Create() => new AttributeDefinition();
    }
}
