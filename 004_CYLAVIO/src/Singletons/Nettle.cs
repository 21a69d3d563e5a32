using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Nettle
    {
        internal static void SetTwistAngle(Viewport viewport, double angle) => viewport.TwistAngle = angle;
    }
}
