using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class RasterImageDefIdReader
    {
        internal static ObjectId GetImageDefId(RasterImage image) => image.ImageDefId;
    }
}
