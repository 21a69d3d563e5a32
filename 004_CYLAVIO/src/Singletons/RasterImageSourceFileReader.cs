using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class RasterImageSourceFileReader
    {
        internal static string GetSourceFileName(RasterImageDef imageDef) => imageDef.SourceFileName;
    }
}
