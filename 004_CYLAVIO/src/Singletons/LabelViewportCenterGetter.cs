using CYLAVIO.Models.Carto;
using Teigha.Geometry;

namespace Singletons
{
    internal static class LabelViewportCenterGetter
    {
        internal static Point3d GetValue(LabelSettings settings) => settings.vpCenter;
    }
}
