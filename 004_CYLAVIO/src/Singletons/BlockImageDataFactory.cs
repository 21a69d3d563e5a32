using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class BlockImageDataFactory
    {
        internal static BlockImageData CreateBlockImageData(string title, string filePath) => new BlockImageData(title, filePath);
    }
}
