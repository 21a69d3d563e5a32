using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class BlockAttributeValueReader
    {
        internal static string GetAttributeValue(BlockReference block, string tag) => CYLAVIO.Utils.GetAttributeValue(block, tag);
    }
}
