using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ViewportTwistAngleSetter
    {
        internal static void SetTwistAngle(Viewport viewport, double angle) => viewport.TwistAngle = angle;
    }
}
