using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Sentinel1314
    {
        internal static void SetRotation(BlockReference reference, double rotation) => reference.Rotation = rotation;
    }
}
