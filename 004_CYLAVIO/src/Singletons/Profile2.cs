using CYLAVIO;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Profile2
    {
        internal static void ZoomAndFixViewport(ObjectId viewportId, Polyline outline, string layoutName) => Drawing.ZoomAndFixViewport(viewportId, outline, layoutName);
    }
}
