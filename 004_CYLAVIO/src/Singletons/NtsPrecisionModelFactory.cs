using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class NtsPrecisionModelFactory
    {
        internal static PrecisionModel CreatePrecisionModel(PrecisionModels modelType) => new PrecisionModel(modelType);
    }
}
