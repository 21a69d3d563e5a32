using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityColourIndexGetter
    {
        internal static int GetValue(Entity entity) => entity.ColorIndex;
    }
}
