using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder0766
    {
        internal static int GetValue(Entity entity) => entity.ColorIndex;
    }
}
