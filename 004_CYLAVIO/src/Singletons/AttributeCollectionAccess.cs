using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class AttributeCollectionAccess
    {
        internal static AttributeCollection GetAttributeCollection(BlockReference block) => block.AttributeCollection;
    }
}
