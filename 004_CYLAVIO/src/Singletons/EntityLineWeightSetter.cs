using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityLineWeightSetter
    {
        internal static void SetLineWeight(Entity entity, LineWeight lineWeight) => entity.LineWeight = lineWeight;
    }
}
