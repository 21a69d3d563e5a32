using Teigha.Colors;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityColorSetter
    {
        internal static void SetColor(Entity entity, Color color) => entity.Color = color;
    }
}
