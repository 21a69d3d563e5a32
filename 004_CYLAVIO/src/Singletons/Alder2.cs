using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Alder2
    {
        internal static void Load(RasterImageDef imageDef) => imageDef.Load();
    }
}
