using System.Collections.Generic;
using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class TinClassColourCalculator
    {
        // the elevations don't change the colours: one colour of the ramp per class
        internal static List<int> GetColours(double firstElevation, double secondElevation, int classes, List<int> colourRamp) => Tin_Helper.getUpdateColors(firstElevation, secondElevation, classes, colourRamp);
    }
}
