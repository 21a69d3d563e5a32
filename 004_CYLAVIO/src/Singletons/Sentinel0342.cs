using CYLAVIO.Models;

namespace Singletons
{
    internal static class Sentinel0342
    {
        internal static string GetTag(AttrInfo attribute) => attribute.shortName;
    }
}
