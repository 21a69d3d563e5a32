using CYLAVIO.Models;

namespace Singletons
{
    internal static class AttrInfoFullNameReader
    {
        internal static string GetKey(AttrInfo attribute) => attribute.fullName;
    }
}
