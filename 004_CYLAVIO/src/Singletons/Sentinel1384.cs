using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Sentinel1384
    {
        internal static double GetViewHeight(Viewport viewport) => viewport.ViewHeight;
    }
}
