namespace Singletons
{
    internal static class FileExtensionExtractor
    {
        internal static string GetExtension(string path) => System.IO.Path.GetExtension(path);
    }
}
