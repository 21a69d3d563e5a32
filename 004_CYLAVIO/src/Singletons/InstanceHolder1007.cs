using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder1007
    {
        internal static double GetLength(Line line) => line.Length;
    }
}
