using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class RulerAlignmentNameReader
    {
        internal static string Get(RulerOptions options) => options.AlignmentName;
        internal static string GetName(RulerOptions options) => options.AlignmentName;
    }
}
