using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class StaticHolder1156
    {
        internal static void SetGradientFlag(Hatch hatch, bool value) => hatch.GradientOneColorMode = value;
    }
}
