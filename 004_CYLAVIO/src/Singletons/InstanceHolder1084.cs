using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class InstanceHolder1084
    {
        internal static string GetRightWidth(offElv point) => point.txtElevation;
    }
}
