using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder04710
    {
        internal static double GetRotation(BlockReference block) => block.Rotation;
    }
}
