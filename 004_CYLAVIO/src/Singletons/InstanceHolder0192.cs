using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder0192
    {
        internal static double GetHeight(Viewport viewport) => viewport.Height;
    }
}
