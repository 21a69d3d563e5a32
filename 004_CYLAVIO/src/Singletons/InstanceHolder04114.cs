using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder04114
    {
        internal static void DeleteLayout(LayoutManager manager, string name) => manager.DeleteLayout(name);
    }
}
