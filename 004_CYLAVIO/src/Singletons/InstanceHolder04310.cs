using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder04310
    {
        internal static ObjectId GetLayoutId(LayoutManager manager, string name) => manager.GetLayoutId(name);
    }
}
