using System.Diagnostics;

namespace Singletons
{
    internal static class RangeCoderDebugAsserter
    {
        internal static void Assert(bool condition) => Debug.Assert(condition);
    }
}
