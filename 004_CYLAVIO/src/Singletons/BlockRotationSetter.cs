using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class BlockRotationSetter
    {
        internal static void SetRotation(BlockReference reference, double rotation) => reference.Rotation = rotation;
    }
}
