using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder12319
    {
        internal static void SetNormal(Entity entity, int colorIndex) => entity.ColorIndex = colorIndex;
    }
}
