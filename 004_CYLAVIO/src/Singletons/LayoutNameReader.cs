using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LayoutNameReader
    {
        internal static string GetLayoutName(Layout layout) => layout.LayoutName;
    }
}
