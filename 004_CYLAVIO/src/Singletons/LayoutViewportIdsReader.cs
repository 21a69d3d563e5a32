using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LayoutViewportIdsReader
    {
        internal static ObjectIdCollection GetViewports(Layout layout) => layout.GetViewports();
    }
}
