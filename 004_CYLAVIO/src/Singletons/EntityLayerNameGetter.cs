using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityLayerNameGetter
    {
        internal static string GetLayer(Entity entity) => entity.Layer;
    }
}
