using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class InstanceHolder0843
    {
        internal static double Invoke(TriFace face) => face.Area2D;
    }
}
