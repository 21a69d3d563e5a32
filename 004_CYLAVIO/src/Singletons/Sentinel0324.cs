using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class Sentinel0324
    {
        internal static bool Get(Part part) => part.IsHole;
    }
}
