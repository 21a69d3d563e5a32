using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityLayerSetter
    {
        internal static void SetCenter(Entity entity, string layer) => entity.Layer = layer;
    }
}
