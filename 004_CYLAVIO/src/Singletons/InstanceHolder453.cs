using Teigha.Geometry;
using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class InstanceHolder453
    {
        internal static Point3d GetCenter(CartoAlignSheet sheet) => sheet.center;
    }
}
