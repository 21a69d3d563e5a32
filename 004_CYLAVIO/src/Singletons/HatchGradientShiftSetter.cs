using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class HatchGradientShiftSetter
    {
        internal static void SetGradientValue(Hatch hatch, double value) => hatch.GradientShift = (float)value;
    }
}
