using System.Collections.Generic;
using System.Linq;

namespace Singletons
{
    internal static class ListFirstValue
    {
        internal static double Compute(List<double> values) => values.First();
        internal static double Evaluate(List<double> values) => values.First();
    }
}
