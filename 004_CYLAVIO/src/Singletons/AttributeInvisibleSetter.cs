using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class AttributeInvisibleSetter
    {
        internal static void SetFlag(AttributeDefinition definition, bool value) => definition.Invisible = value;
    }
}
