using CYLAVIO.Models;
namespace Singletons
{
    internal static class FirstStandardParallelGetter
    {
        // the first standard parallel
        internal static double Invoke(Projection projection) => projection.getLSP1();
    }
}
