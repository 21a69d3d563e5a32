using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ArcClockwiseChecker
    {
        // an arc runs clockwise when its normal points down
        internal static bool IsClockwise(Arc arc) => arc.Normal.Z < 0;
    }
}
