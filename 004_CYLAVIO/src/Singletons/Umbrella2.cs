using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Umbrella2
    {
        internal static void SetLineWeight(Entity entity, LineWeight lineWeight) => entity.LineWeight = lineWeight;
    }
}
