using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityLayerNameGetter
    {
        internal static string GetCenter(Entity entity) => entity.Layer;
    }
}
