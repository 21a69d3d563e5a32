using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Sentinel532
    {
        internal static ObjectIdCollection GetViewports(Layout layout) => layout.GetViewports();
    }
}
