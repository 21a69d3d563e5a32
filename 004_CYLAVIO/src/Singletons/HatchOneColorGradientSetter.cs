using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class HatchOneColorGradientSetter
    {
        internal static void SetGradientFlag(Hatch hatch, bool value) => hatch.GradientOneColorMode = value;
    }
}
