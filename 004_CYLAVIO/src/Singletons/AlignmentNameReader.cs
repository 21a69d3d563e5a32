using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class AlignmentNameReader
    {
        internal static string Get(Alignment alignment) => alignment.Name;
        internal static string GetKey(Alignment alignment) => alignment.Name;
    }
}
