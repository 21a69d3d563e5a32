using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SharedHolder0702
    {
        internal static Line GetJigLine(CYLAVIO.JIGS.LineJigger jig) => (Line)jig.GetEntity();
    }
}
