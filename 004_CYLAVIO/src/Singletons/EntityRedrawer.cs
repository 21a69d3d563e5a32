using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityRedrawer
    {
        internal static void Draw(Entity entity) => entity.Draw();
    }
}
