using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class RegionBooleanOperator
    {
        internal static void BooleanOperation(Region region, BooleanOperationType operation, Region other) => region.BooleanOperation(operation, other);
    }
}
