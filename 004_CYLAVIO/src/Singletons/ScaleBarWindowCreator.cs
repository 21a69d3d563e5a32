using CYLAVIO.Views.Cartography_Views;

namespace Singletons
{
    internal static class ScaleBarWindowCreator
    {
        internal static ScaleBarView CreateView() => new ScaleBarView();
    }
}
