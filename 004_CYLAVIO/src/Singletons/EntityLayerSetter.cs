using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityLayerSetter
    {
        internal static void SetLayer(Entity entity, string layer) => entity.Layer = layer;
    }
}
