using CYLAVIO.Models;

namespace Singletons
{
    internal static class InstanceHolder1167
    {
        internal static baseline CreateBaseline(ModelPoint start, ModelPoint end) => new baseline(start, end);
    }
}
