using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class BlockScaleFactorsReader
    {
        internal static Scale3d GetScaleFactors(BlockReference block) => block.ScaleFactors;
    }
}
