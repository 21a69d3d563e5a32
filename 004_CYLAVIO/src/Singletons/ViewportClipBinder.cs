using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ViewportClipBinder
    {
        internal static void TwistViewport(ObjectId viewportId, Line line) => CYLAVIO.Drawing.TwistViewport(viewportId, line);
    }
}
