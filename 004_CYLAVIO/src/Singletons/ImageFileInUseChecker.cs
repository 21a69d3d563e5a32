using LanlaZa.ApplicationServices;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class ImageFileInUseChecker
    {
        internal static bool IsImageFileInUse(Document document, string filePath) => document.imageFileInUse(filePath);
    }
}
