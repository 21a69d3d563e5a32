using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class BlockRotationGetter
    {
        internal static double GetRotation(BlockReference block) => block.Rotation;
    }
}
