using CYLAVIO.Models;
namespace Singletons
{
    internal static class SingletonHolder10112
    {
        // the first standard parallel
        internal static double Invoke(Projection projection) => projection.getLSP1();
    }
}
