using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ViewportViewHeightReader
    {
        internal static double GetViewHeight(Viewport viewport) => viewport.ViewHeight;
    }
}
