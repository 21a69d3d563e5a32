using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ViewportViewHeightSetter
    {
        internal static void SetViewHeight(Viewport viewport, double height) => viewport.ViewHeight = height;
    }
}
