using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder10913
    {
        internal static void AssociateRasterDef(RasterImage image, RasterImageDef definition) => image.AssociateRasterDef(definition);
    }
}
