using Teigha.Colors;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Holder1373
    {
        internal static void SetColor(LayerTableRecord layer, Color color) => layer.Color = color;
    }
}
