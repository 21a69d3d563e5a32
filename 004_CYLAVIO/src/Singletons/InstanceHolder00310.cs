using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder00310
    {
        internal static string GetSourceFileName(RasterImageDef imageDef) => imageDef.SourceFileName;
    }
}
