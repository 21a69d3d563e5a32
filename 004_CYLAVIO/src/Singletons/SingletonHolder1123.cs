using Teigha.Colors;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder1123
    {
        internal static void SetColor(Entity entity, Color color) => entity.Color = color;
    }
}
