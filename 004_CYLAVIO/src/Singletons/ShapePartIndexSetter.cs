using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapePartIndexSetter
    {
        internal static void Invoke(Part part, int index) => part.Index = index;
    }
}
