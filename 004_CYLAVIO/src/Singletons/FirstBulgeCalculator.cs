using System.Collections.Generic;
using System.Linq;

namespace Singletons
{
    internal static class FirstBulgeCalculator
    {
        internal static double Compute(List<double> values) => values.Max();
    }
}
