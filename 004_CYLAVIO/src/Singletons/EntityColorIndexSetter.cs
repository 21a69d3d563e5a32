using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityColorIndexSetter
    {
        internal static void SetColorIndex(Entity entity, int colorIndex) => entity.ColorIndex = colorIndex;
    }
}
