using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class StaticHolder1115
    {
        internal static ObjectId GetLayoutId(string name) => LayoutManager.Current.GetLayoutId(name);
    }
}
