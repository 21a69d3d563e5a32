using CYLAVIO.Models.Carto;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder05517
    {
        internal static Point3d GetValue(LabelSettings settings) => settings.vpCenter;
    }
}
