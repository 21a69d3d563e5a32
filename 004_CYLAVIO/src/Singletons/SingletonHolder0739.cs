using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder0739
    {
        internal static LayerTableRecord CreateLayerRecord() => new LayerTableRecord();
    }
}
