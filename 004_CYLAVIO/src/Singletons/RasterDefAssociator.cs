using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class RasterDefAssociator
    {
        internal static void AssociateRasterDef(RasterImage image, RasterImageDef definition) => image.AssociateRasterDef(definition);
    }
}
