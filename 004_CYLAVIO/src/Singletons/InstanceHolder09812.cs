using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class InstanceHolder09812
    {
        internal static PrecisionModel CreatePrecisionModel(PrecisionModels modelType) => new PrecisionModel(modelType);
    }
}
