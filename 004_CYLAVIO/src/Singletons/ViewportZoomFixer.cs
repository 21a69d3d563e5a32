using CYLAVIO;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ViewportZoomFixer
    {
        internal static void ZoomAndFixViewport(ObjectId viewportId, Polyline outline, string layoutName) => Drawing.ZoomAndFixViewport(viewportId, outline, layoutName);
    }
}
