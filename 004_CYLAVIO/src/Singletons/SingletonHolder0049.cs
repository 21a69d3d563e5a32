using CYLAVIO.Views.Cartography_Views;

namespace Singletons
{
    internal static class SingletonHolder0049
    {
        internal static ScaleBarView CreateView() => new ScaleBarView();
    }
}
