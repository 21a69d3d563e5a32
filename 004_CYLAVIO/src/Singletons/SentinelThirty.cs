using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SentinelThirty
    {
        internal static string GetValue(Entity entity) => entity.Layer;
    }
}
