using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LegendViewFactory
    {
        internal static CYLAVIO.Views.Cartography_Views.LegendView CreateView(ObjectId blockId) => new CYLAVIO.Views.Cartography_Views.LegendView(blockId);
    }
}
