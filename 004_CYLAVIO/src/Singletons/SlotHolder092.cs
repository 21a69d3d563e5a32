using CYLAVIO.Models;

namespace Singletons
{
    internal static class SlotHolder092
    {
        internal static ModelPoint CreatePoint(double x, double y, double z) => new ModelPoint(x, y, z);
    }
}
