using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapePartItemGetter
    {
        internal static Part Get(Parts parts, int index) => parts[index];
    }
}
