using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Holder0372
    {
        internal static void SetViewHeight(Viewport viewport, double height) => viewport.ViewHeight = height;
    }
}
