using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder05017
    {
        internal static string GetCenter(Entity entity) => entity.Layer;
    }
}
