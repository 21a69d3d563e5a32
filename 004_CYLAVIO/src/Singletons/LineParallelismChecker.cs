using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LineParallelismChecker
    {
        // The fillet cannot be built between parallel lines.
        internal static bool Evaluate(Line first, Line second) => first.Delta.IsParallelTo(second.Delta);
    }
}
