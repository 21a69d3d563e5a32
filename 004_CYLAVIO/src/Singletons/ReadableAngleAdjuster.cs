using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class ReadableAngleAdjuster
    {
        internal static double AdjustAngle(double angle) => Annotation_Helper.Readable(angle);
    }
}
