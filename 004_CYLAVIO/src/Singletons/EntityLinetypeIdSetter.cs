using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityLinetypeIdSetter
    {
        internal static void SetLinetypeId(Entity entity, ObjectId linetypeId) => entity.LinetypeId = linetypeId;
    }
}
