namespace Singletons
{
    internal static class DrawingLayerCreator
    {
        internal static void EnsureLayer(string layerName, bool setCurrent, short colorIndex) => CYLAVIO.Drawing.createLayer(layerName, setCurrent, colorIndex);
    }
}
