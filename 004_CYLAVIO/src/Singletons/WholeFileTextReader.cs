namespace Singletons
{
    internal static class WholeFileTextReader
    {
        // The definition is read from its file before it is cleaned.
        internal static string ReadAllText(string path) => System.IO.File.ReadAllText(path);
    }
}
