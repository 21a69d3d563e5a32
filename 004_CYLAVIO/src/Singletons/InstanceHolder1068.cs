using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder1068
    {
        internal static void SetLinetypeId(Entity entity, ObjectId linetypeId) => entity.LinetypeId = linetypeId;
    }
}
