using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder10018
    {
        internal static void SetFlag(AttributeDefinition definition, bool value) => definition.Invisible = value;
    }
}
