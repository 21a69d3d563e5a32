using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder16
    {
        internal static ObjectId GetImageDefId(RasterImage image) => image.ImageDefId;
    }
}
