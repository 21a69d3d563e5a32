using LanlaZa.ApplicationServices;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class ImageFileInUseChecker
    {
        internal static bool Validate(Document document, string filePath) => document.imageFileInUse(filePath);
    }
}
