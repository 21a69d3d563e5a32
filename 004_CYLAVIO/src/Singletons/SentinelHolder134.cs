using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SentinelHolder134
    {
        internal static string GetAttributeValue(BlockReference block, string tag) => CYLAVIO.Utils.GetAttributeValue(block, tag);
    }
}
