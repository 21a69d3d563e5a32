using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class RasterImageDefLoader
    {
        internal static void Load(RasterImageDef imageDef) => imageDef.Load();
    }
}
