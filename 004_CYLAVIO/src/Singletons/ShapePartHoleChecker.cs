using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapePartHoleChecker
    {
        internal static bool Get(Part part) => part.IsHole;
    }
}
