using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityLayerPropertyReader
    {
        internal static string GetValue(Entity entity) => entity.Layer;
    }
}
