using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LineLengthReader
    {
        internal static double GetLength(Line line) => line.Length;
    }
}
