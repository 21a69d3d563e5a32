using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class Holder0272
    {
        internal static BlockImageData CreateBlockImageData(string title, string filePath) => new BlockImageData(title, filePath);
    }
}
