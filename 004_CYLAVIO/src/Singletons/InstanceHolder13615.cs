using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder13615
    {
        internal static void SetSourceFileName(RasterImageDef imageDef, string fileName) => imageDef.SourceFileName = fileName;
    }
}
