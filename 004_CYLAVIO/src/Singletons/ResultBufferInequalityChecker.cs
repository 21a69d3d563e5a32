using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ResultBufferInequalityChecker
    {
        internal static bool IsSame(ResultBuffer a, ResultBuffer b) => a != b;
    }
}
