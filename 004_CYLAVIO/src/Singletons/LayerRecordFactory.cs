using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LayerRecordFactory
    {
        internal static LayerTableRecord CreateLayerRecord() => new LayerTableRecord();
    }
}
