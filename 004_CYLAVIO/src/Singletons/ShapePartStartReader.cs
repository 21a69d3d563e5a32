using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapePartStartReader
    {
        internal static int Get(Part part) => part.Begins;
    }
}
