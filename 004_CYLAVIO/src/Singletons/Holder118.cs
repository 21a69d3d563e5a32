using CYLAVIO.Models;

namespace Singletons
{
    internal static class Holder118
    {
        internal static string GetKey(AttrInfo attribute) => attribute.fullName;
    }
}
