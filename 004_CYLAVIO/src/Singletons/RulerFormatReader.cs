using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class RulerFormatReader
    {
        internal static string GetFormat(RulerOptions options) => options.Format;
    }
}
