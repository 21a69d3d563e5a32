using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class AttributeCollectionReader
    {
        internal static AttributeCollection GetAttributeCollection(BlockReference block) => block.AttributeCollection;
    }
}
