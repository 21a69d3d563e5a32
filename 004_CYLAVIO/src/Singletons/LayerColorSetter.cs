using Teigha.Colors;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LayerColorSetter
    {
        internal static void SetColor(LayerTableRecord layer, Color color) => layer.Color = color;
    }
}
