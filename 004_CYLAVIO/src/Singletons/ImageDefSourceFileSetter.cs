using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ImageDefSourceFileSetter
    {
        internal static void SetSourceFileName(RasterImageDef imageDef, string fileName) => imageDef.SourceFileName = fileName;
    }
}
