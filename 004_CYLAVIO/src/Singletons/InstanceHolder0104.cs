using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class InstanceHolder0104
    {
        internal static int Get(Part part) => part.Begins;
    }
}
