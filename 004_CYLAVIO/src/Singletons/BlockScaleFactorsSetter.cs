using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class BlockScaleFactorsSetter
    {
        internal static void SetScaleFactors(BlockReference block, Scale3d scale) => block.ScaleFactors = scale;
    }
}
