using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityColorIndexSetter
    {
        internal static void SetNormal(Entity entity, int colorIndex) => entity.ColorIndex = colorIndex;
    }
}
