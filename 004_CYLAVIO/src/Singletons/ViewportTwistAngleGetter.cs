using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ViewportTwistAngleGetter
    {
        internal static double GetTwistAngle(Viewport viewport) => viewport.TwistAngle;
    }
}
