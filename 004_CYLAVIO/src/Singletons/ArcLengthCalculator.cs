using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ArcLengthCalculator
    {
        internal static double GetLength(Arc arc) => arc.Length;
    }
}
