using CYLAVIO.Models;

namespace Singletons
{
    internal static class AttributeShortNameReader
    {
        internal static string GetTag(AttrInfo attribute) => attribute.shortName;
    }
}
