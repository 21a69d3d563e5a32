using CYLAVIO.Models;

namespace Singletons
{
    internal static class BaselineFactory
    {
        internal static baseline CreateBaseline(ModelPoint start, ModelPoint end) => new baseline(start, end);
    }
}
