using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class StateHolder82
    {
        internal static void SetGradientValue(Hatch hatch, double value) => hatch.GradientShift = (float)value;
    }
}
