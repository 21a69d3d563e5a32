using Teigha.Geometry;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class InstanceHolder1315
    {
        internal static double GetAverageElevation(Point3dCollection points) => points.getMeanElevationFromPoint3dCollection();
    }
}
