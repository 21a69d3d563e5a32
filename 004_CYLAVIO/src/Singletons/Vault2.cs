using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Vault2
    {
        internal static double GetTwistAngle(Viewport viewport) => viewport.TwistAngle;
    }
}
