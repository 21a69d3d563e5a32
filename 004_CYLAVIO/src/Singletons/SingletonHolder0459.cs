using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class SingletonHolder0459
    {
        internal static void Invoke(Part part, int index) => part.Index = index;
    }
}
