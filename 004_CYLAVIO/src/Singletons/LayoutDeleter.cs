using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LayoutDeleter
    {
        internal static void DeleteLayout(LayoutManager manager, string name) => manager.DeleteLayout(name);
    }
}
