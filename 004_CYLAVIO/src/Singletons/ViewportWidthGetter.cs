using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ViewportWidthGetter
    {
        internal static double GetWidth(Viewport viewport) => viewport.Width;
    }
}
