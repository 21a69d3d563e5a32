using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder08318
    {
        internal static string GetLayoutName(Layout layout) => layout.LayoutName;
    }
}
