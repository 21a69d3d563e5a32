using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class RasterImageDefIdSetter
    {
        internal static void SetImageDefId(RasterImage image, ObjectId imageDefId) => image.ImageDefId = imageDefId;
    }
}
