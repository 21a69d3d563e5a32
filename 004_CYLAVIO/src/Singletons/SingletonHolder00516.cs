using System.Diagnostics;

namespace Singletons
{
    internal static class SingletonHolder00516
    {
        internal static void Assert(bool condition) => Debug.Assert(condition);
    }
}
