using CYLAVIO.Models;

namespace Singletons
{
    internal static class Holder127
    {
        internal static ModelPoint CreatePoint(double x, double y) => new ModelPoint(x, y);
    }
}
