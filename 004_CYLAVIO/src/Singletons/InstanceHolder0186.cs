using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class InstanceHolder0186
    {
        internal static double AdjustAngle(double angle) => Annotation_Helper.Readable(angle);
    }
}
