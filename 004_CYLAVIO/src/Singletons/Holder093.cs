using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Holder093
    {
        internal static void SetImageDefId(RasterImage image, ObjectId imageDefId) => image.ImageDefId = imageDefId;
    }
}
