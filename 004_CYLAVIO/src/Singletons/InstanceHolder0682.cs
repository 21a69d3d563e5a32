using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class InstanceHolder0682
    {
        internal static string GetFormat(RulerOptions options) => options.Format;
    }
}
