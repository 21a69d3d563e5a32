using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ViewportHeightReader
    {
        internal static double GetHeight(Viewport viewport) => viewport.Height;
    }
}
