namespace Singletons
{
    internal static class InstanceHolder63
    {
        internal static void EnsureLayer(string layerName, bool setCurrent, short colorIndex) => CYLAVIO.Drawing.createLayer(layerName, setCurrent, colorIndex);
    }
}
