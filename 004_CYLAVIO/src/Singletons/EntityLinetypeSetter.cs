using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityLinetypeSetter
    {
        internal static void SetLinetype(Entity entity, string linetype) => entity.Linetype = linetype;
        internal static void SetLinetypeScale(Entity entity, double scale) => entity.LinetypeScale = scale;
    }
}
