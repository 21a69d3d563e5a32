using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Sentinel1316
    {
        internal static void Draw(Entity entity) => entity.Draw();
    }
}
