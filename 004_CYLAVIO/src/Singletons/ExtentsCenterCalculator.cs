using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ExtentsCenterCalculator
    {
        internal static Point3d GetCenter(Extents3d extents) => extents.MinPoint + (extents.MaxPoint - extents.MinPoint) / 2;
    }
}
