using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class InstanceHolder00415
    {
        internal static void SetName(kmlPoint point, string name) => point.name = name;
    }
}
