using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ResultBufferInequalityChecker
    {
        internal static bool AreDifferent(ResultBuffer a, ResultBuffer b) => a != b;
    }
}
