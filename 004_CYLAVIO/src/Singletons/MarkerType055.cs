using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class MarkerType055
    {
        internal static void SetCenter(Entity entity, string layer) => entity.Layer = layer;
    }
}
