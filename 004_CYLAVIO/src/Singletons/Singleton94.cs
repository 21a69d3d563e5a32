using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Singleton94
    {
        internal static AttributeDefinition Create() => new AttributeDefinition();
    }
}
